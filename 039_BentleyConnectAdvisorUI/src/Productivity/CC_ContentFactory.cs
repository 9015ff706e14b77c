/*
 * Maps a content type name to the matching content singleton and returns it through the
 * ICC_Content interface.
 */
using System;



namespace Bentley.Connect.Advisor.UI.Productivity
{
    public static class CC_ContentFactory
    {
        public static ICC_Content CreateCC_Content(string contentType)
        {
            ICC_Content Cc_content = null;

            // Names must match exactly, including case. Any other string, null included, reaches
            // the ArgumentException below, so this method never returns null.
            switch (contentType)
            {                              
                case "AccountContent":
                    Cc_content = CC_AccountContent.GetInstance();
                    break;

                case "OnDemandWebinars":
                    Cc_content = CC_OnDemandWebinarsContent.GetInstance();
                    break;

                case "LiveWebinars":
                    Cc_content = CC_LiveWebinarsContent.GetInstance();
                    break;    

                default:
                    throw new ArgumentException("Invalid Content Type");
            }
            return Cc_content;
        }
    }
}
