/*
 * Base class for INotifyPropertyChanged that lets derived classes name the changed property with a
 * lambda. For example, RaisePropertyChanged(() => Title) raises PropertyChanged with "Title".
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Bentley.Cloud.ThickClient.Util
{
    public class NotificationObject : INotifyPropertyChanged
    {
        protected void RaisePropertyChanged<T>(Expression<Func<T>> action)
        {
            string propertyName = NotificationObject.GetPropertyName<T>(action);
            this.RaisePropertyChanged(propertyName);
        }

        private static string GetPropertyName<T>(Expression<Func<T>> action)
        {
            // The lambda body must be a property or field access, and any other expression makes
            // this cast throw InvalidCastException.
            return ((MemberExpression)action.Body).Member.Name;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged == null)
                return;
            this.PropertyChanged((object)this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
