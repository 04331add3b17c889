// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): SimpleCommand, the ICommand base for menu commands.
using System;
using System.Windows.Input;

namespace ICSharpCode.SharpDevelop
{
    public abstract class SimpleCommand : ICommand
    {
        public virtual event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract void Execute(object parameter);

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }
    }
}

namespace ICSharpCode.SharpDevelop.NcAdapter
{
    /// <summary>An NcTune command made from its codon (&lt;NcTuneCommand id="" class=""/&gt;, e.g. at /Workspace/Autostart).</summary>
    public abstract class NcTuneSimpleCommand : SimpleCommand
    {
        protected NcTuneSimpleCommand(ICSharpCode.Core.Codon codon)
        {
            Codon = codon;
        }

        public ICSharpCode.Core.Codon Codon { get; private set; }
    }

    /// <summary>Builds &lt;NcTuneCommand class=""/&gt; codons: the class is created with its codon.</summary>
    public sealed class NcTuneCommandDoozer : ICSharpCode.Core.IDoozer
    {
        public bool HandleConditions { get { return false; } }

        public object BuildItem(ICSharpCode.Core.BuildItemArgs args)
        {
            return args.AddIn.CreateObject(args.Codon["class"], args.Codon);
        }
    }
}
