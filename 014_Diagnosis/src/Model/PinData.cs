using System.ComponentModel;
using Obledex.Phoenix.Framework;

namespace Diagnosis.Model
{
    /// <summary>A watched path of the console; Update reads its value again.</summary>
    public class PinData : INotifyPropertyChanged
    {
        private object value;

        public PinData(string path)
        {
            Path = path;
            Update();
        }

        public string Path { get; private set; }

        public object Value
        {
            get { return value; }
            private set
            {
                if (Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The path is read the way the console checked it: without its Phoenix.G., G. or # prefix, through
        /// G.GetAccessor. A path that no longer resolves shows null.
        /// </summary>
        public void Update()
        {
            string path = Path;
            if (path.StartsWith(CNC.Prefix_G))
            {
                path = path.Substring(CNC.Prefix_G.Length);
            }
            else if (path.StartsWith(CNC.Brief_Prefix_G))
            {
                path = path.Substring(CNC.Brief_Prefix_G.Length);
            }
            else if (path.StartsWith(CNC.Prefix_Sharp))
            {
                path = path.Substring(CNC.Prefix_Sharp.Length);
            }

            object v = null;
            try
            {
                MemberAccessor ma = G.GetAccessor(path);
                if (ma == null || !ma.GetMemberValue(out v))
                {
                    v = null;
                }
            }
            catch
            {
                v = null;
            }
            Value = v;
        }
    }
}
