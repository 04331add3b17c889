/*
 * Holds hour, minute and second values in one lazily created shared instance, and each setter
 * raises PropertyChanged named by the property in its lambda.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace UISource.TimeEditer {
    public class MainVm : INotifyPropertyChanged {
        private static MainVm instance;

        /// <summary>
        /// No handler can subscribe before construction, so these assignments raise no event.
        /// </summary>
        private MainVm() {
            this.Hour = 0;
            this.Minute = 0;
            this.Seccond = 0;
        }

        /// <summary>
        /// The first read creates the instance, and later reads return that same object.
        /// </summary>
        public static MainVm Instance {
            get {
                if (instance == null)
                    instance = new MainVm();
                return instance;
            }
        }

        private int hour = 0;
        public int Hour {
            get { return hour; }
            // Any int is stored, and the event fires even when the value is unchanged.
            set {
                hour = value;
                this.OnPropertyChanged(() => this.Hour);
            }
        }

        private int minute = 0;
        public int Minute {
            get { return minute; }
            set {
                minute = value;
                this.OnPropertyChanged(() => this.Minute);
            }
        }

        private int seccond = 0;
        public int Seccond {
            get { return seccond; }
            set {
                seccond = value;
                this.OnPropertyChanged(() => this.Seccond);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Pass a plain member access such as () =&gt; this.Hour, whose name "Hour" becomes the
        /// event's property name; any other body leaves body null.
        /// </summary>
        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression) {
            var body = propertyExpression.Body as MemberExpression;
            var propertyname = body.Member.Name;
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
