using System;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;

namespace NcConfig.Controls.ConfigTree
{
    /// <summary>
    /// One node of the configuration tree, made from a codon (id, label, icon, class). A double click
    /// runs its Command: the codon's class, or whatever a part sets later (e.g. the "MachinePart" node).
    /// </summary>
    public class ConfigTreeItem : TreeViewItem
    {
        ICommand command;

        public ConfigTreeItem(Codon codon)
        {
            Codon = codon;
            Id = codon.Id;
            Header = StringParser.Parse(codon["label"] ?? codon.Id ?? string.Empty);
            Icon = codon["icon"];
            MouseDoubleClick += OnMouseDoubleClick;
        }

        public Codon Codon { get; private set; }

        public string Id { get; private set; }

        /// <summary>The image name of the node (PresentationResourceService).</summary>
        public string Icon { get; private set; }

        public System.Windows.Media.ImageSource IconSource
        {
            get
            {
                if (string.IsNullOrEmpty(Icon))
                    return null;
                try
                {
                    return PresentationResourceService.GetBitmapSource(Icon);
                }
                catch (ResourceNotFoundException)
                {
                    return null;
                }
            }
        }

        /// <summary>What a double click runs; made from the codon's class on first use.</summary>
        public ICommand Command
        {
            get
            {
                if (command == null && Codon.AddIn != null && !string.IsNullOrEmpty(Codon["class"]))
                    command = Codon.AddIn.CreateObject(Codon["class"]) as ICommand;
                return command;
            }
            set { command = value; }
        }

        void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!ReferenceEquals(e.Source, this) && !IsSelected)
                return;
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(this))
            {
                cmd.Execute(this);
                e.Handled = true;
            }
        }
    }
}
