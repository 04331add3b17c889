using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace UISource
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for a property given by name or by a
    /// lambda (NotifyChanged(() => Value)).
    /// </summary>
    public class NotifyPropertyChangedIMPL : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyChanged<T>(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression;
            NotifyChanged(member != null ? member.Member.Name : null);
        }
    }
}
