/*
 * Fits least-squares polynomials to x/y samples and writes them as coefficient strings, parses
 * such strings back into coefficient lists and evaluates them, and intersects a line with a circle
 * or an ellipse. MultiLine builds the normal equations with the SumArr helpers, and ComputeGauss
 * solves them. Both formula builders then score the fit with GetR2 and write each coefficient in
 * parentheses. GetExpressionValue returns numbers in string order, and GetValueByFormula treats
 * list index i as the power of x. So an ascending string from GetFormulaByTemp maps back to the
 * same coefficients, while a descending one from CalculateFormula comes back reversed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;

namespace SolroRel.Maintenance
{
    public class Formula
    {
        /// <summary>
        /// 求nDimension次公式。保存格式为：y=（a）x^n+（b）x^(n-1)+....+（z），
        /// 用"（）"分割参数，并且按照"n,n-1,...,0"顺序保存
        /// </summary>
        /// <param name="arrX">X自变量坐标数组</param>
        /// <param name="arrY">Y因变量坐标数组</param>
        /// <param name="length">数组长度</param>
        /// <param name="dimension">多项式最高维数</param>
        /// <param name="isIntercept">截距</param>
        /// <param name="r2">R²</param>
        /// <returns></returns>
        public static string CalculateFormula(double[] arrX, double[] arrY, int length, int dimension, bool isIntercept, ref double r2)
        {
            // Suffix for each power, matched to the coefficient index: index 0 is the constant, so
            // it gets no suffix, and index 3 is x³.
            string[] strIndex = new string[]{"","x","x²","x³"};
            // coefficientArr has dimension+1 entries, and coefficientArr[i] is the coefficient of
            // x^i.
            double[] coefficientArr = MultiLine(arrX, arrY, length, dimension, isIntercept);
            // r2 receives R² between every element of arrY and the fitted values.
            r2 = GetR2(coefficientArr, arrX, arrY);
            string strRet = string.Empty;
            // Walks from the highest power down, so a fit of y=1+2x with dimension 1 gives
            // "(2.0000)x+(1.0000)" once the trailing '+' is cut.
            for (int i = coefficientArr.Length - 1; i >= 0; i--)
            {
                strRet = strRet + string.Format("({0}){1}+", coefficientArr[i].ToString("0.0000"), strIndex[i]);
            }
            strRet = strRet.Substring(0, strRet.Length - 1);
            return strRet;
        }
        /// <summary>
        /// 获取归一化公式
        /// </summary>
        /// <param name="arrX">X自变量坐标数组</param>
        /// <param name="arrY">Y因变量坐标数组</param>
        /// <param name="length">数组长度</param>
        /// <param name="dimension">多项式最高维数</param>
        /// <param name="isIntercept">截距</param>
        /// <param name="r2">R²</param>
        /// <returns>返回公式字符串</returns>
        public static string GetFormulaByTemp(double[] arrX, double[] arrY, int length, int dimension, bool isIntercept, ref double r2)
        {
            string[] strIndex = new string[] { "", "x", "x²","x³" };
            double[] coefficientArr = MultiLine(arrX, arrY, length, dimension, isIntercept);
            r2 = GetR2(coefficientArr, arrX, arrY);
            string strRet = string.Empty;
            // Same as CalculateFormula, but from the constant upward and with three decimals:
            // y=1+2x becomes "(1.000)+(2.000)x".
            for (int i = 0; i < coefficientArr.Length; i++)
            {
                strRet = strRet + string.Format("({0}){1}+", coefficientArr[i].ToString("0.000"), strIndex[i]);
            }
            strRet = strRet.Substring(0, strRet.Length - 1);
            return strRet;
        }

        /// <summary>
        /// 求相关系数
        /// </summary>
        /// <param name="coefficient"></param>
        /// <param name="arrX"></param>
        /// <param name="arrY"></param>
        /// <returns></returns>
        private static double GetR2(double[] coefficient, double[] arrX, double[] arrY)
        {
            double ret = 0;
            // n comes from arrX.Length, not the length passed to the fitters, so every array
            // element is scored.
            int n = arrX.Length;
            double[] forecastPoint = new double[n];
            //计算预测值
            for (int i = 0; i < n; i++)
            {
                // Evaluates the fitted polynomial at each x as the constant plus
                // coefficient[j]·x^j.
                double value = coefficient[0];
                for (int j = 1; j < coefficient.Length; j++)
                {
                    value += coefficient[j] * Math.Pow(arrX[i], j);
                }
                forecastPoint[i] = value;
            }
            //相关系数
            double sumXSquare = 0, sumPSquare = 0, sumXPdiff = 0, sumX = 0, sumP = 0;
            // Accumulates the sums for the Pearson correlation between the measured y values and
            // the predictions; the sumX and sumXSquare names hold y values.
            for (int i = 0; i < n; i++)
            {
                sumX += arrY[i];
                sumP += forecastPoint[i];

                sumXPdiff += arrY[i] * forecastPoint[i];
                sumXSquare += arrY[i] * arrY[i];
                sumPSquare += forecastPoint[i] * forecastPoint[i];
            }
            // r = (Σyp − ΣyΣp/n) / √((Σy² − (Σy)²/n)(Σp² − (Σp)²/n)); when all y or all
            // predictions are equal, both parts are zero and r is NaN.
            ret = (sumXPdiff - sumX * sumP / n) / Math.Sqrt((sumXSquare - sumX * sumX / n) * (sumPSquare - sumP * sumP / n));
            // Squaring r gives R², so r = 0.9 yields 0.81, and a perfect fit yields 1.
            return Math.Pow(ret, 2);
        }
        /// <summary>
        /// 通过公式来获取定义域中的值
        /// </summary>
        /// <param name="listD">多项式无符号系数</param>
        /// <param name="value">代入公式中的值</param>
        /// <returns></returns>
        public static double GetValueByFormula(List<double> listD, double value)
        {
            // A null list evaluates to 0, and so does an empty one, because the loop never runs.
            if (listD == null)
                return 0;
            double retValue = 0;
            for (int i = 0; i < listD.Count; i++)
            {
                // List index i is the power of x, so [1,2,3] at value 2 gives 1+4+12 = 17;
                // Math.Pow(0,0) is 1, so the constant still counts at value 0.
                retValue = retValue + listD[i] * Math.Pow(value, i);
            }
            // Rounds to three decimals by formatting with F3 and parsing the text back.
            return Convert.ToDouble(string.Format("{0:F3}", retValue));
        }
        /// <summary>
        /// 从公式中提取无符号系数
        /// </summary>
        /// <param name="formulaStr"></param>
        /// <returns></returns>
        public static List<double> GetExpressionValue(string formulaStr)
        {
            List<double> listR = new List<double>();
            // Matches an optional sign, then digits with an optional fraction. The '+' between
            // terms is followed by '(' and not a digit, so it is not captured, and superscript ²
            // and ³ are not decimal digits. "(1.000)+(-2.000)x²" therefore yields 1 and -2.
            string regexRuleStr = @"(\+|\-)?\d+(\.\d+)?";
            MatchCollection matches = Regex.Matches(formulaStr, regexRuleStr);
            foreach (Match match in matches)
            {
                listR.Add(Convert.ToDouble(match.Value));
            }
            return listR;
        }
        /// <summary>
        /// 求a,b,c
        /// </summary>
        /// <param name="arrX">X自变量坐标数组</param>
        /// <param name="arrY">Y因变量坐标数组</param>
        /// <param name="length">数组长度</param>
        /// <param name="dimension">多项式最高维数</param>
        /// <param name="isIntercept">截距</param>
        /// <returns></returns>
        private static double[] MultiLine(double[] arrX, double[] arrY, int length, int dimension, bool isIntercept)
        {

            // Normal equations: row j, column i holds Σx^(i+j), and the last column holds Σx^j·y.
            // For dimension 1 this is [n, Σx | Σy] and [Σx, Σx² | Σxy].
            int equationCount = dimension + 1;
            double[,] gauss = new double[equationCount, equationCount + 1];
            for (int j = 0; j < equationCount; j++)
            {
                // When isIntercept is true, column 0 stays zero in every row, so the constant term
                // takes no part in the fit and comes back as 0.
                for (int i = isIntercept ? 1 : 0; i < equationCount; i++)
                {
                    gauss[j, i] = SumArr(arrX, i + j, length);
                }
                // Only the first length samples enter these sums.
                gauss[j, equationCount] = SumArr(arrX, j, arrY, 1, length);
            }
            return ComputeGauss(gauss, equationCount, isIntercept);
        }
        private static double SumArr(double[] arr, int n, int length)
        {
            double s = 0;
            for (int i = 0; i < length; i++)
            {
                // A zero sample raised to power 0 counts as 1, so Σx^0 is the sample count.
                if (arr[i] != 0 || n != 0) s = s + Math.Pow(arr[i], n);
                else s++;
            }
            return s;
        }
        private static double SumArr(double[] arr1, int n1, double[] arr2, int n2, int length)
        {
            double s = 0;
            for (int i = 0; i < length; i++)
            {
                // Math.Pow gives 0^0 = 1, so a point at x = 0 adds x^0·y = y.
                s = s + Math.Pow(arr1[i], n1) * Math.Pow(arr2[i], n2);
            }
            return s;
        }

        /// <summary>
        /// Solves the augmented n×(n+1) matrix in place by forward elimination with partial
        /// pivoting, then back-substitution; arr[i] is the unknown for column i.
        /// </summary>
        private static double[] ComputeGauss(double[,] gauss, int n, bool isIntercept)
        {
            int i, j, k, l;
            double d;
            double[] arr = new double[n];
            for (i = 0; i < n; i++) arr[i] = 0;
            // Starts at column 1 when isIntercept is set, so row 0 is never pivoted, swapped or
            // eliminated.
            for (j = isIntercept ? 1 : 0; j < n; j++)
            {
                double max = 0;
                k = j;
                // Picks the row at or below j with the largest absolute value in column j, so the
                // divisor used below is as large as possible.
                for (i = j; i < n; i++)
                {
                    if (Math.Abs(gauss[i, j]) > max)
                    {
                        max = Math.Abs(gauss[i, j]);
                        k = i;
                    }
                }
                if (k != j)
                {
                    // Columns left of j are already zero in both rows, so swapping from column j
                    // onward is enough.
                    for (l = j; l < n + 1; l++)
                    {
                        d = gauss[j, l];
                        gauss[j, l] = gauss[k, l];
                        gauss[k, l] = d;
                    }
                }
                // If column j is zero from row j down, the still all-zero array is returned, and
                // no coefficient is solved.
                if (0 == max)
                {
                    return arr;
                }
                for (i = j + 1; i < n; i++)
                {
                    d = gauss[i, j];
                    for (l = j; l < n + 1; l++)
                    {
                        // Subtracts the multiple of the pivot row that zeroes column j in row i; d
                        // is read first because gauss[i,j] is overwritten on the first pass.
                        gauss[i, l] = gauss[i, l] - (gauss[j, l] * d) / gauss[j, j];
                    }
                }
            }
            // With isIntercept set, row 0 (gauss[0,0]=0) is not solved, so the constant stays 0.
            for (i = n - 1; i >= (isIntercept ? 1 : 0); i--)
            {
                d = 0;
                // Uses the unknowns already solved for the rows below i.
                for (j = i + 1; j < n; j++)
                {
                    d = d + gauss[i, j] * arr[j];
                }
                arr[i] = (gauss[i, n] - d) / gauss[i, i];
                // A nonzero value divided by a zero diagonal gives infinity, and that coefficient
                // is then set to 0.
                if (double.IsInfinity(arr[i]))
                    arr[i] = 0;
            }
            return arr;
        }

        /// <summary>
        /// The line is y=ax+b through (stx,sty)-(edx,edy). Substituting it into (x-cx)²+(y-cy)²=r²
        /// gives Bx²-Cx+A=0. A vertical line (edx==stx) has no slope and is solved for y instead.
        /// </summary>
        public static Point[] GetCrossPoint(int cx, int cy, int r, int stx, int sty, int edx, int edy)
        {
            // A vertical line fixes x, so (y−cy)² = r² − (x−cx)²; a negative value means the line
            // misses the circle, and null is returned.
            if (edx == stx)
            {
                double dy2 = (double)r * r - (double)(stx - cx) * (stx - cx);
                if (dy2 < 0) return null;
                double dy = Math.Sqrt(dy2);
                // Both points are returned even when dy is 0 at a tangent, and each y is truncated
                // toward zero by the int cast.
                return new Point[] { new Point(stx, (int)(cy + dy)), new Point(stx, (int)(cy - dy)) };
            }
            //直线方程y=ax+b  
            double a = (double)(edy - sty) / (edx - stx);
            double b = edy - a * edx;
            double result1, result2;
            double ys1, ys2;

            double A = cx * cx + (b - cy) * (b - cy) - r * r;
            double B = 1 + a * a;
            double C = 2 * cx - 2 * a * (b - cy);

            // Example: centre (0,0), r=5, line (0,0)-(1,1): a=1, b=0, A=−25, B=2, C=0, judge=200,
            // roots ±3.536, which truncate to (3,3) and (−3,−3).
            double judge = C * C - 4 * B * A;
            // A judge of 0 gives two equal points, and only a negative judge returns null. The
            // crossings lie anywhere on the infinite line, not only between the two given points.
            if (judge >= 0)
            {
                double temp = Math.Sqrt(judge);
                result1 = (C + temp) / (2 * B);
                ys1 = a * result1 + b;
                result2 = (C - temp) / (2 * B);
                ys2 = a * result2 + b;
                Point[] retPoint = new Point[2];
                retPoint[0].X = (int)result1;
                retPoint[0].Y = (int)ys1;
                retPoint[1].X = (int)result2;
                retPoint[1].Y = (int)ys2;
                return retPoint;
            }
            else
            {
                return null;
            }
        }

        #region Calculate the crossings of an ellipse and a line from the line start and end points

        /// <summary>
        /// Calculate the crossings of an ellipse and a line from the line start and end points
        /// </summary>
        /// <param name="h">ellipse centre x</param>
        /// <param name="k">ellipse centre y</param>
        /// <param name="a">long radius</param>
        /// <param name="b">short radius</param>
        /// <param name="px1">the line start x</param>
        /// <param name="py1">the line start y</param>
        /// <param name="px2">the line end x</param>
        /// <param name="py2">the line end y</param>
        /// <returns></returns>
        public static Point[] GetEllipseCrossLine(double h, double k, double a, double b, double px1, double py1, double px2, double py2)
        {
            // The line is y=mx+n. Substituting it into the ellipse (x-h)²/a²+(y-k)²/b²=1,
            // multiplied through by b², gives Ax²+Bx+C=0. A vertical line has no slope and is
            // solved for y instead.
            if (px2 == px1)
            {
                // t is ((y−k)/b)², and at zero or below, null is returned.
                double t = 1 - (px1 - h) * (px1 - h) / (a * a);
                if (t <= 0) return null;
                double dy = b * Math.Sqrt(t);
                return new Point[] { new Point((int)px1, (int)(k - dy)), new Point((int)px1, (int)(k + dy)) };
            }
            double m = (py2 - py1) / (px2 - px1);
            double n = py2 - m * px2;

            // A, B and C come from expanding b²(x−h)²/a² + (mx+n−k)² = b².
            double A = m * m + b * b / (a * a);
            double B = 2 * m * (n - k) - 2 * h * (b * b) / (a * a);
            double C = (n - k) * (n - k) - b * b + h * h * (b * b) / (a * a);

            double tempX, tempY1, x2, y2;
            double judge = B * B - 4 * A * C;
            if (judge < 0) return null;

            if (judge == 0) tempX = -B / 2 / A;
            else
            {
                double temp = Math.Sqrt(judge);
                double temp1 = A * 2;
                // Example: centre (0,0), a=4, b=2, line y=0: A=0.25, B=0, C=−4, judge=4, so x = −4
                // and 4, giving (−4,0) and (4,0). With A positive, the smaller root comes first.
                tempX = (-B - temp) / temp1;
                tempY1 = m * tempX + n;
                x2 = (-B + temp) / temp1;
                y2 = m * x2 + n;
                Point[] retPoint = new Point[]
                {
                    new Point((int)tempX, (int)tempY1),
                    new Point((int)x2, (int)y2),
                };
                return retPoint;
            }
            return null;
        }
        #endregion
    }
}
