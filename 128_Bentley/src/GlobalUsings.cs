// The part's files call LoggerManager (Bentley.Select.Shareable) without naming its namespace.
global using Bentley.Select.Shareable;
