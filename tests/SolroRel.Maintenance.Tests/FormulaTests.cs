/*
 * Checks the polynomial fitting, formula text and curve-crossing helpers of Formula on data whose
 * exact answers are known, so every expected number can be worked out by hand. CalculateFormula
 * writes coefficients highest power first with four decimals. GetFormulaByTemp writes them lowest
 * power first with three decimals. GetExpressionValue reads them back in the written order, and
 * GetValueByFormula takes them in that order. The crossing tests compare Point arrays, so the
 * order of the two points is also checked.
 */
using System.Collections.Generic;
using System.Windows;
using SolroRel.Maintenance;
using Xunit;

namespace SolroRel.Maintenance.Tests
{
    public class FormulaTests
    {
        [Fact]
        public void CalculateFormula_FitsQuadraticHighestPowerFirst()
        {
            // y = 2x² - 3x + 1
            double[] x = { 1, 2, 3, 4, 5 };
            // Each y is exactly 2x² - 3x + 1; for example, x = 4 gives 32 - 12 + 1 = 21. This is
            // why the fit must give r² = 1 to six places.
            double[] y = { 0, 3, 10, 21, 36 };
            double r2 = 0;

            string formula = Formula.CalculateFormula(x, y, x.Length, 2, false, ref r2);

            Assert.Equal("(2.0000)x²+(-3.0000)x+(1.0000)", formula);
            Assert.Equal(1, r2, 6);
        }

        [Fact]
        public void CalculateFormula_WithIntercept_KeepsConstantZero()
        {
            // The Pump tab's starting points: y = x through the origin.
            double[] x = { 1, 5 };
            double[] y = { 1, 5 };
            double r2 = 0;

            // The true argument is what this test ties to a zero constant. The fit therefore has
            // to put all of y = x into the x term, giving 0, 1, 0 with the highest power first.
            string formula = Formula.CalculateFormula(x, y, x.Length, 2, true, ref r2);

            List<double> coefficients = Formula.GetExpressionValue(formula);
            Assert.Equal(3, coefficients.Count);
            Assert.Equal(0, coefficients[0], 4);
            Assert.Equal(1, coefficients[1], 4);
            // This comparison has no precision argument, so the constant must read back as exactly
            // zero, not just round to zero.
            Assert.Equal(0, coefficients[2]);
            Assert.Equal(1, r2, 6);
        }

        [Fact]
        public void CalculateFormula_PointAtZeroX_CountsItsY()
        {
            double[] x = { 0, 10, 20 };
            double[] y = { 0.5, 10.4, 20.6 };
            double r2 = 0;

            // The least-squares line worked by hand has mean x 10 and mean y 10.5. Its slope is
            // (100 + 101) / 200 = 1.005 and its intercept is 10.5 - 10.05 = 0.45. Leaving out the
            // x = 0 point would give slope 1.02 and intercept -0.8 instead.
            string formula = Formula.CalculateFormula(x, y, x.Length, 1, false, ref r2);

            List<double> coefficients = Formula.GetExpressionValue(formula);
            Assert.Equal(1.005, coefficients[0], 4);
            Assert.Equal(0.45, coefficients[1], 4);
        }

        [Fact]
        public void GetFormulaByTemp_ReadBackAndEvaluate()
        {
            // y = 0.5x² + 2x + 3, written lowest power first.
            double[] x = { 1, 2, 3, 4 };
            double[] y = { 5.5, 9, 13.5, 19 };
            double r2 = 0;

            string formula = Formula.GetFormulaByTemp(x, y, x.Length, 2, false, ref r2);
            List<double> coefficients = Formula.GetExpressionValue(formula);

            Assert.Equal("(3.000)+(2.000)x+(0.500)x²", formula);
            Assert.Equal(new List<double> { 3, 2, 0.5 }, coefficients);
            // The coefficients are lowest power first, so x = 5 gives 3 + 2·5 + 0.5·25 = 25.5.
            Assert.Equal(25.5, Formula.GetValueByFormula(coefficients, 5));
        }

        [Fact]
        public void GetCrossPoint_CircleAndLine()
        {
            // The x axis crosses the circle of radius 5 around the origin at x = ±5.
            Point[] points = Formula.GetCrossPoint(0, 0, 5, -10, 0, 10, 0);

            // For the circle, the crossing from the plus root comes first. The ellipse test below
            // expects the smaller value first.
            Assert.Equal(new[] { new Point(5, 0), new Point(-5, 0) }, points);
            // The line y = 6 lies outside radius 5, so no crossing must give null rather than an
            // empty array.
            Assert.Null(Formula.GetCrossPoint(0, 0, 5, -10, 6, 10, 6));
            // A vertical line x = 3 crosses it at y = ±4.
            Assert.Equal(new[] { new Point(3, 4), new Point(3, -4) }, Formula.GetCrossPoint(0, 0, 5, 3, -10, 3, 10));
        }

        [Fact]
        public void GetEllipseCrossLine_EllipseAndLine()
        {
            // The x axis crosses the ellipse with radii 4 and 2 around (1, 0) at x = -3 and 5.
            Point[] points = Formula.GetEllipseCrossLine(1, 0, 4, 2, -10, 0, 10, 0);

            Assert.Equal(new[] { new Point(-3, 0), new Point(5, 0) }, points);
            // The line y = 3 is beyond the vertical radius 2, so it gives null.
            Assert.Null(Formula.GetEllipseCrossLine(1, 0, 4, 2, -10, 3, 10, 3));
            // The vertical line x = 1 crosses it at y = -2 and 2.
            Assert.Equal(new[] { new Point(1, -2), new Point(1, 2) }, Formula.GetEllipseCrossLine(1, 0, 4, 2, 1, -10, 1, 10));
        }
    }
}
