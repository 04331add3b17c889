/*
 * Holds the editable settings of one lead line: lead-in and lead-out shape, seal gap and seal-over
 * lengths, position strategy and fill mode. Each property setter goes through SetProperty. The
 * CheckInputValue override validates values through a ParameterContext cached per property, and it
 * logs a warning and returns false when DoCheck rejects a value. A handler on the model's own
 * PropertyChanged event sets Modified on any raised change, so the owning list can later collect
 * and clear changed lines. Four relay commands switch paired options, setting one flag of each
 * pair true and the other false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Command;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Controls;

namespace UISource
{
    public class LeadLineModel : ObservableSerializableItem
    {
        private int leadInLineType;
        private bool addCircleAtStartPoint = false;
        private int leadOutLineType;
        private bool enableSealGap = false;
        private bool enableSealOver = false;
        private bool cornerFirst = false;
        private bool setByTotalLength = false;
        private bool enableFillUnfill;
        private int fillUnfill;
        /// <summary>
        /// Validation contexts keyed by property name, filled lazily by CheckInputValue; each
        /// context's Path comes from GetPath.
        /// </summary>
        private Dictionary<string, ParameterContext> parameterContexts;
        private double leadInLineLength = 100;
        private double leadInLineAngle = 30;
        private double leadInLineRadius = 0.5;
        private double leadInLineTinyCircleRadius = 0.5;
        private double leadOutLineLength = 100;
        private double leadOutLineAngle = 30;
        private double sealGapLength;
        private double sealOverLength;
        private double lengthRatio;
        /// <summary>
        /// Together with setByTotalLength false, edgeFirst true and cornerFirst false, this makes
        /// each exclusive pair start with exactly one option chosen, as the Check commands keep it.
        /// </summary>
        private bool autoSelectPostion = true;
        private bool edgeFirst = true;
        /// <summary>
        /// Empty by default, which makes Title fall back to a numbered label.
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// Index is the slot number in the owner's list; it appears in the default Title and in
        /// validation paths. Subscribing to its own PropertyChanged means every change raised
        /// through SetProperty marks the model as modified.
        /// </summary>
        public LeadLineModel(string name, ISerializableObject owner, int index) :
            base(name, owner)
        {
            parameterContexts = new Dictionary<string, ParameterContext>();
            Index = index;
            CheckAutoSelectPostionCommand = new RelayCommand(CheckAutoSelectPostion);
            CheckSetByTotalLengthCommand = new RelayCommand(CheckSetByTotalLength);
            CheckCornerFirstCommand = new RelayCommand(CheckCornerFirst);
            CheckEdgeFirstCommand = new RelayCommand(CheckEdgeFirst);

            PropertyChanged += LeadLineModel_PropertyChanged;
        }

        [Param("Control")]
        public string Title
        {
            get
            {
                // Whitespace-only titles count as unset, and the localized lead-line label is
                // followed by the one-based position instead; for example, Index 4 gives the label
                // followed by 5.
                if (!string.IsNullOrWhiteSpace(title))
                {
                    return title;
                }

                return string.Format("{0}{1}", Localization.LeadLine, Index + 1);
            }

            set
            {
                SetProperty(ref title, value);
            }
        }

        public int Index { get; private set; }
        /// <summary>
        /// Set true by LeadLineModel_PropertyChanged and cleared by the view model's
        /// ResetModifiedFlag; as a plain auto-property, assigning it raises no change event and so
        /// cannot re-mark itself.
        /// </summary>
        public bool Modified { get; set; }

        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 3}")]
        public int LeadInLineType
        {
            get
            {
                return leadInLineType;
            }

            set
            {
                SetProperty(ref leadInLineType, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0.01, GE = 1000}")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        public double LeadInLineLength
        {
            get
            {
                return leadInLineLength;
            }

            set
            {
                SetProperty(ref leadInLineLength, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 180}")]
        [Attr("Unit", "deg")]
        public double LeadInLineAngle
        {
            get
            {
                return leadInLineAngle;
            }

            set
            {
                SetProperty(ref leadInLineAngle, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0.5, GE = 10}")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        public double LeadInLineRadius
        {
            get
            {
                return leadInLineRadius;
            }

            set
            {
                SetProperty(ref leadInLineRadius, value);
            }
        }

        /// <summary>
        /// Exported as 0 or 1 by the view model, with LeadInLineTinyCircleRadius exported beside it
        /// as CircleRadius.
        /// </summary>
        [Param("Control")]
        public bool AddCircleAtStartPoint
        {
            get
            {
                return addCircleAtStartPoint;
            }

            set
            {
                SetProperty(ref addCircleAtStartPoint, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0.1, GE = 5}")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        public double LeadInLineTinyCircleRadius
        {
            get
            {
                return leadInLineTinyCircleRadius;
            }

            set
            {
                SetProperty(ref leadInLineTinyCircleRadius, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 2}")]
        public int LeadOutLineType
        {
            get
            {
                return leadOutLineType;
            }

            set
            {
                SetProperty(ref leadOutLineType, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0.01, GE = 1000}")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        public double LeadOutLineLength
        {
            get
            {
                return leadOutLineLength;
            }

            set
            {
                SetProperty(ref leadOutLineLength, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 180}")]
        [Attr("Unit", "deg")]
        public double LeadOutLineAngle
        {
            get
            {
                return leadOutLineAngle;
            }

            set
            {
                SetProperty(ref leadOutLineAngle, value);
            }
        }

        [Param("Control")]
        public bool EnableSealGap
        {
            get
            {
                return enableSealGap;
            }

            set
            {
                SetProperty(ref enableSealGap, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 50}")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        public double SealGapLength
        {
            get
            {
                return sealGapLength;
            }

            set
            {
                SetProperty(ref sealGapLength, value);
            }
        }

        [Param("Control")]
        public bool EnableSealOver
        {
            get
            {
                return enableSealOver;
            }

            set
            {
                SetProperty(ref enableSealOver, value);
            }
        }

        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 50}")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        public double SealOverLength
        {
            get
            {
                return sealOverLength;
            }

            set
            {
                SetProperty(ref sealOverLength, value);
            }
        }

        /// <summary>
        /// Setting this directly does not clear SetByTotalLength; only the Check commands keep the
        /// pair exclusive.
        /// </summary>
        [Param("Control")]
        public bool AutoSelectPostion
        {
            get
            {
                return autoSelectPostion;
            }

            set
            {
                SetProperty(ref autoSelectPostion, value);
            }
        }

        /// <summary>
        /// Setting this directly does not clear EdgeFirst; only CheckCornerFirst and CheckEdgeFirst
        /// keep the pair exclusive.
        /// </summary>
        [Param("Control")]
        public bool CornerFirst
        {
            get
            {
                return cornerFirst;
            }

            set
            {
                SetProperty(ref cornerFirst, value);
            }
        }

        [Param("Control")]
        public bool EdgeFirst
        {
            get
            {
                return edgeFirst;
            }

            set
            {
                SetProperty(ref edgeFirst, value);
            }
        }

        [Param("Control")]
        public bool SetByTotalLength
        {
            get
            {
                return setByTotalLength;
            }

            set
            {
                SetProperty(ref setByTotalLength, value);
            }
        }

        /// <summary>
        /// A percentage, exported as Ratio in the view model's lead-line string.
        /// </summary>
        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 100}")]
        [Attr("Unit", "%")]
        public double LengthRatio
        {
            get
            {
                return lengthRatio;
            }

            set
            {
                SetProperty(ref lengthRatio, value);
            }
        }

        [Param("Control")]
        public bool EnableFillUnfill
        {
            get
            {
                return enableFillUnfill;
            }

            set
            {
                SetProperty(ref enableFillUnfill, value);
            }
        }

        /// <summary>
        /// Cast to the FillUnfill enum by the view model, and read only while EnableFillUnfill is
        /// true.
        /// </summary>
        [Param("Control")]
        [Attr("Check", "{LE = 0, GE = 1}")]
        public int FillUnfill
        {
            get
            {
                return fillUnfill;
            }

            set
            {
                SetProperty(ref fillUnfill, value);
            }
        }

        /// <summary>
        /// Created in the constructor without a CanExecute condition, so each can always run its
        /// Check method.
        /// </summary>
        public RelayCommand CheckAutoSelectPostionCommand { get; private set; }
        public RelayCommand CheckSetByTotalLengthCommand { get; private set; }
        public RelayCommand CheckCornerFirstCommand { get; private set; }
        public RelayCommand CheckEdgeFirstCommand { get; private set; }

        /// <summary>
        /// Chooses automatic positioning and clears the total-length option; CheckSetByTotalLength
        /// does the reverse, and both assignments go through the setters, so both mark the model
        /// modified.
        /// </summary>
        private void CheckAutoSelectPostion()
        {
            AutoSelectPostion = true;
            SetByTotalLength = false;
        }

        private void CheckSetByTotalLength()
        {
            AutoSelectPostion = false;
            SetByTotalLength = true;
        }

        /// <summary>
        /// Same exclusive pairing for corner-first versus edge-first; CheckEdgeFirst below is its
        /// mirror.
        /// </summary>
        private void CheckCornerFirst()
        {
            CornerFirst = true;
            EdgeFirst = false;
        }

        private void CheckEdgeFirst()
        {
            CornerFirst = false;
            EdgeFirst = true;
        }

        /// <summary>
        /// Builds the validation path from the owner name, slot and property; for example, owner
        /// LeadLineLibrary, Index 2 and LeadInLineAngle give #LeadLineLibrary[2].LeadInLineAngle.
        /// </summary>
        private string GetPath(string propertyName)
        {
            return string.Format("#{0}[{1}].{2}", Owner.Name, Index, propertyName);
        }

        /// <summary>
        /// The context for a property is created the first time that property is checked and is
        /// reused afterwards. propertyName must not be null, since Dictionary rejects null keys.
        /// </summary>
        protected override bool CheckInputValue(object value, [CallerMemberName]string propertyName = null)
        {
            if (!parameterContexts.ContainsKey(propertyName))
            {
                var item = new ParameterContext { Path = GetPath(propertyName) };
                parameterContexts.Add(propertyName, item);
            }

            var result = string.Empty;
            // On rejection the out message from DoCheck becomes the logged warning text, and false
            // is returned so the caller can refuse the value.
            if (!parameterContexts[propertyName].DoCheck(value, out result))
            {
                Log.Warning(result);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any raised property change, whatever its name, marks the model modified.
        /// </summary>
        private void LeadLineModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified = true;
        }
    }
}
