using System.Collections.Generic;
using netCore.Model;
using netMap;
using Xunit;

namespace NetMapTests
{
    public class PanelCheckTests
    {
        // Job 2: the parameter checks OnEditVerticalHole runs before raising EditVerticalHole.
        [Fact]
        public void BadEdgeParameterLeavesAMessageCodeAndMissingParamsStopTheEdit()
        {
            var util = new GlobalProcessParamUtil(1, new Dictionary<string, object> { { "DistanceFromLeftEdge", -5.0 }, { "Depth", 12.0 } });
            int code = 0;
            // False lets the edit go on; a valid depth also leaves the message code untouched at
            // 0.
            Assert.False(CCheckPanel.CheckParamUtil(util, CheckHole.CheckDepth, ref code));
            Assert.Equal(0, code);
            // A negative edge distance still returns false, but it records code 3101 for the
            // message lookup.
            Assert.False(CCheckPanel.CheckParamUtil(util, CheckVerticalHole.CheckDistanceFromLeftEdge, ref code));
            Assert.Equal(3101, code);
            Assert.Contains("左边", SystemErrorHandingMessage.GetErrorMessageByErrorCode(code));
            // A null parameter set returns true, which stops the edit.
            Assert.True(CCheckPanel.CheckParamUtil(null, CheckHole.CheckDepth, ref code));
        }
    }
}
