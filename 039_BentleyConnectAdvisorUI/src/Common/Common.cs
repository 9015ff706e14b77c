// Bentley.Connect.Advisor.UI.Common, in no part: the view-model base, commands and collection that the advisor's view
// models name, joined to the MVVM types of Bentley.UI (046) and the business layer's collection (081); the knowledge
// map's view model names the same base under Bentley.Collaboration.UI.Common.
using System;

namespace Bentley.Connect.Advisor.UI.Common
{
    /// <summary>View models log through Logger, and those that hold subscriptions release them by overriding Dispose; the
    /// base holds none.</summary>
    public class ViewModelBase : Bentley.UI.Mvvm.ViewModelBase, IDisposable
    {
        private global::Common.Logging.ILog m_logger;

        /// <summary>The view model's logger: its own type's unless a view model sets another.</summary>
        protected global::Common.Logging.ILog Logger
        {
            get => m_logger ?? (m_logger = global::Common.Logging.LogManager.GetLogger(GetType()));
            set => m_logger = value;
        }

        public virtual void Dispose() { }
    }

    public class RelayCommand : Bentley.UI.Mvvm.RelayCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null) : base(execute, canExecute) { }
    }

    public class RelayCommand<T> : Bentley.UI.Mvvm.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null) : base(execute, canExecute) { }
    }
}

namespace Bentley.Connect.Advisor.UI
{
    public class AsyncObservableCollection<T> : Bentley.Connect.Advisor.Business.AsyncObservableCollection<T> { }
}

namespace Bentley.Collaboration.UI.Common
{
    public class ViewModelBase : Bentley.UI.Mvvm.ViewModelBase { }

    public class RelayCommand<T> : Bentley.UI.Mvvm.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null) : base(execute, canExecute) { }
    }
}
