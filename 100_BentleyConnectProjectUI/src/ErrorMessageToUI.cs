/*
 * Holds one Message category for an error that reaches the UI and turns it into display text from
 * the project's string resources each time GetMessage is called. The category is set at
 * construction and never changes, so one instance always reads the same resource entry.
 */
using Bentley.Connect.Project.UI.Properties;

namespace Bentley.Connect.Project.UI
{
    public class ErrorMessageToUI
    {
        public enum Message
        {
            TIMEOUT_ERROR,
            NETWORK_ERROR,
            LOGIN_ERROR,
            CLIENT_NOT_RUNNING_ERROR,
            EULA_NOT_SIGNED_ERROR,
            SERVICE_UNAVAILABLE,
            UNHANDLED_EXCEPTION_ERROR,
            OTHER_ERROR
        }

        private Message m_message;

        public ErrorMessageToUI(Message message)
        {
            this.m_message = message;
        }

        /// <summary>
        /// Each named category maps to exactly one resource property; most names match, but
        /// TIMEOUT_ERROR reads REQUEST_TIMEOUT.
        /// </summary>
        public string GetMessage()
        {
            switch(m_message)
            {
                case Message.TIMEOUT_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.REQUEST_TIMEOUT;

                case Message.NETWORK_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.NETWORK_ERROR;

                case Message.LOGIN_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.LOGIN_ERROR;

                case Message.CLIENT_NOT_RUNNING_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.CLIENT_NOT_RUNNING_ERROR;

                case Message.EULA_NOT_SIGNED_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.EULA_NOT_SIGNED_ERROR;

                case Message.UNHANDLED_EXCEPTION_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.UNHANDLED_EXCEPTION_ERROR;

                case Message.SERVICE_UNAVAILABLE:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.SERVICE_UNAVAILABLE;

                case Message.OTHER_ERROR:
                    return global::Bentley.Connect.Project.UI.Properties.Resources.OTHER_ERROR;

                // Reached only for a value cast from an integer outside the enum, such as
                // (Message)99, which yields an empty string rather than an exception.
                default:
                    return "";
            }
        }
    }
}
