// The files of this assembly name the shared logger manager of Bentley.Select.Shareable (098) without its namespace.
global using LoggerManager = Bentley.Select.Shareable.LoggerManager;
