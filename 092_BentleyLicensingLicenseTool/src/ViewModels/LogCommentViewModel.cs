/*
 * Backs a small comment form. The save command sends the entered text to the license service's
 * comment log and reports the result through two flags. The close command sends a messenger
 * message carrying the given control so its window can be closed.
 */
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.LicenseTool.Messages;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    public class LogCommentViewModel : ViewModelBase
    {
        private string m_Comment;
        private bool m_CommentSent;
        private bool m_EmptyComment;

        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                m_Comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        public bool CommentSent
        {
            get
            {
                return m_CommentSent;
            }
            set
            {
                m_CommentSent = value;
                RaisePropertyChanged(() => CommentSent);
            }
        }

        public bool EmptyComment
        {
            get
            {
                return m_EmptyComment;
            }
            set
            {
                m_EmptyComment = value;
                RaisePropertyChanged(() => EmptyComment);
            }
        }

        public LogCommentViewModel()
        {
            InitCommands();
        }

        private void InitCommands()
        {
            CommandClose = new RelayCommand<UserControl>(OnClose);
            CommandSave = new RelayCommand<UserControl>(OnSave);
        }

        public ICommand CommandClose { get; private set; }
        public ICommand CommandSave { get; private set; }

        private void OnClose(UserControl control)
        {
            var msg = new CloseWindowMessage
            {
                Content = control
            };

            MessengerInstance.Send<CloseWindowMessage>(msg);
        }

        private void OnSave(UserControl control)
        {
            // Only null counts as empty, so an empty string is still sent. After sending, Comment
            // is reset to null, which means pressing save again without typing sets EmptyComment.
            if (Comment != null)
            {
                using (var licenseServiceClientAPI = new ServiceClientAPI())
                {
                    // Exceptions from the service client are not caught here, and the flags are
                    // then left unchanged.
                    licenseServiceClientAPI.LogComment(Comment);

                }
                // Both flags are set on each save, so exactly one of them is true afterwards.
                CommentSent = true;
                EmptyComment = false;
                Comment = null;
            }
            else
            {
                CommentSent = false;
                EmptyComment = true;
            }
        }
    }
}
