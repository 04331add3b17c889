/*
 * Event arguments that carry the OperatorType of a controller change.
 */
using System;

namespace NcConfig
{
    public class ControllerChangedArgs: EventArgs
    {
        public OperatorType OperatorType { get; set; }

        public ControllerChangedArgs(OperatorType operatorType)
        {
            this.OperatorType = operatorType;
        }
    }

}
