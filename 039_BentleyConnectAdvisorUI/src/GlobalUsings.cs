// Names that the advisor's files use unqualified: the session globals (Globals.X) and the content types of 156,
// which the older Model and news-reader classes name without importing Bentley.Connect.Advisor.Entity.Enums.
global using Globals = Bentley.Connect.Advisor.Entity.Globals;
global using ContentType = Bentley.Connect.Advisor.Entity.Enums.ContentType;
// The business layer's Retry, which they call unqualified.
global using Retry = Bentley.Connect.Advisor.Business.Retry;
// 081's token manager, which the UI's older copy (left out) stood for.
global using SecurityTokenManager = Bentley.Connect.Advisor.Business.Security.SecurityTokenManager;
