using System.Collections.Generic;
using netCore;
using Xunit;

namespace NetCoreTests
{
    public class StringCalculatorTests
    {
        // Job: a formula typed in a parameter field (operators, powers, unary minus, degree trig
        // functions, variables) evaluates to its number; a malformed one gives NaN.
        [Fact]
        public void Calculation_EvaluatesFormulasAndVariables()
        {
            Assert.Equal(-6d, StringCalculator.Calculation("-2 * (5 - 2)"), 9);
            Assert.Equal(-4d, StringCalculator.Calculation("-64*(-4)^(-2)"), 9);
            Assert.Equal(17d, StringCalculator.Calculation("1-(-4^2)"), 9);
            Assert.Equal(1d, StringCalculator.Calculation("Sin(90)"), 9);
            Assert.Equal(2d, StringCalculator.Calculation("cos60*4"), 9);
            var vars = new Dictionary<string, string> { { "L", "600" }, { "W", "400" } };
            Assert.Equal(480d, StringCalculator.Calculation("(L+W)/2-20", vars), 9);
            Assert.True(double.IsNaN(StringCalculator.Calculation("2*(3+")));
        }
    }
}
