/*
 * Keeps the process-wide list of lead-line settings and exposes it to Lua scripts. Instance lazily
 * creates one view model named LeadLineLibrary. Initialize, which acts only on its first call,
 * registers the LuaFunction methods under the LeadLine tag and fills the list with 13
 * LeadLineModel slots. Scripts then read a slot as a Lua table literal or as a fill mode name, and
 * ask which slots changed. ResetModifiedFlag clears those change flags.
 */
using LuaNet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Interactions;

namespace UISource
{
    public class LeadLineViewModel : ObservableSerializableObject
    {
        /// <summary>
        /// Fixed slot count; after Initialize the valid indices are 0 to 12.
        /// </summary>
        private const int LeadLineModelCount = 13;

        private bool isInitialized;
        private static LeadLineViewModel instance;

        public LeadLineViewModel(string name) :
            base(name)
        {
            LeadLineModels = new ObservableCollection<LeadLineModel>();
        }

        public static LeadLineViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LeadLineViewModel("LeadLineLibrary");
                    G.AddObject("LeadLineLibrary", instance);
                }

                return instance;
            }
        }

        /// <summary>
        /// Write-only trigger: false is ignored, while true clears Modified on every slot, so
        /// GetModifiedLeadLine returns an empty list until further edits.
        /// </summary>
        public bool ResetModifiedFlag
        {
            set
            {
                if (!value)
                {
                    return;
                }

                foreach (var item in LeadLineModels)
                {
                    item.Modified = false;
                }
            }
        }

        [SerializableCollection]
        [SerializableCombination]
        public ObservableCollection<LeadLineModel> LeadLineModels { get; set; }

        /// <summary>
        /// Before Initialize the list is empty, so any index throws ArgumentOutOfRangeException
        /// from the collection.
        /// </summary>
        public LeadLineModel this[int index]
        {
            get
            {
                return LeadLineModels[index];
            }
        }

        public void Initialize()
        {
            // Repeat calls return at once, so slots are never added twice.
            if (isInitialized)
            {
                return;
            }

            // The Lua functions are bound to the singleton Instance, not necessarily to this
            // object.
            LuaNet.LUA_CLR.RegistFunctionsWithTag(Scripts.Lua, typeof(LeadLineViewModel), Instance, "LeadLine");

            for (int index = 0; index < LeadLineModelCount; index++)
            {
                // Names run from LeadLine_0 to LeadLine_12, and each slot gets this object as its
                // owner.
                var name = string.Format("{0}_{1}", "LeadLine", index);
                var leadLineModel = new LeadLineModel(name, this, index);
                G.AddObject(name, leadLineModel);
                LeadLineModels.Add(leadLineModel);
            }

            Load = true;
            isInitialized = true;
        }

        [LuaFunction]
        public string GetLeadLineString(int index)
        {
            if (index < 0 || index >= LeadLineModels.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var item = LeadLineModels[index];

            // Doubled braces in the format strings produce literal Lua table braces, and booleans
            // become 0 or 1. The lead-out radius is always 0 formatted with F (0.00), and the
            // trailing fields are fixed at 0. With default values the lead-in part reads
            // LeadIn={Type=0,Length=100,Angle=30,Radius=0.5,} under a culture that uses a period
            // for decimals.
            return "T={LeadLine={" +
                string.Format("LeadIn={{Type={0},Length={1},Angle={2},Radius={3},}},", item.LeadInLineType, item.LeadInLineLength, item.LeadInLineAngle, item.LeadInLineRadius) +
                string.Format("LeadOut={{Type={0},Length={1},Angle={2},Radius={3:F},}},", item.LeadOutLineType, item.LeadOutLineLength, item.LeadOutLineAngle, 0) +
                string.Format("AddCircleAtStartPoint={0:D},", Convert.ToInt32(item.AddCircleAtStartPoint)) +
                string.Format("CircleRadius={0},", item.LeadInLineTinyCircleRadius) +
                string.Format("SealOver={0:D},", Convert.ToInt32(item.EnableSealOver)) +
                string.Format("SealGap={0:D},", Convert.ToInt32(item.EnableSealGap)) +
                string.Format("SealLengthOver={0},", item.SealOverLength)+
                string.Format("SealLengthGap={0},", item.SealGapLength) +
                string.Format("AutoSetStrategy={0:D},", Convert.ToInt32(item.AutoSelectPostion)) +
                string.Format("CornerFirst={0:D},", Convert.ToInt32(item.CornerFirst)) +
                string.Format("EdgeFirst={0:D},", Convert.ToInt32(item.EdgeFirst)) +
                string.Format("SetByTotalLength={0:D},", Convert.ToInt32(item.SetByTotalLength)) +
                string.Format("Ratio={0},", item.LengthRatio) +
                "SetBySealLength=0,LeadLinePosSrc=0,LeadLineTypeSrc=0,Mode=0,},}";
        }

        [LuaFunction]
        public string GetFillUnfillType(int index)
        {
            if (index < 0 || index >= LeadLineModels.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var item = LeadLineModels[index];
            // A disabled fill mode yields an empty string rather than an enum name, while an
            // integer with no named enum value prints as its number.
            if (!item.EnableFillUnfill)
            {
                return string.Empty;
            }

            return ((FillUnfill)item.FillUnfill).ToString();
        }

        [LuaFunction]
        public List<int> GetModifiedLeadLine()
        {
            var leadLineIndexCol = new List<int>();
            // Indices come out in list order, which matches Index order as Initialize builds the
            // list.
            foreach (var item in LeadLineModels)
            {
                if (item.Modified)
                {
                    leadLineIndexCol.Add(item.Index);
                }
            }

            return leadLineIndexCol;
        }
    }
}
