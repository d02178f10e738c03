using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Function2D;
using Xunit;

public class ExpressionTests
{
    [Fact]
    public void EvaluatesAFormulaInX()
    {
        Assert.Equal(2 * Math.Sin(1) + 1, new Expression("2sin(x)+x^2").ToDouble(1), 12);
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // Under de-DE the decimal separator is a comma, so this checks that 2.5 still reads as two
        // and a half: 2.5·2 = 5.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(5, new Expression("2.5x").ToDouble(2));
        }
        finally
        {
            // Restored in finally so the changed culture stays out of later tests on this thread,
            // even when the assertion fails.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EvaluatesAFormulaInAnotherVariable()
    {
        Expression expression = new Expression("t^2+1", 't');
        Assert.Equal(10, expression.ToDouble(3));
        Assert.Equal('t', expression.Variant());
        // Named as the variable, e and π stand for x, not the constants: 2e at 3 gives 6.
        Assert.Equal(6, new Expression("2e", 'e').ToDouble(3));
        Assert.Equal(6, new Expression("2π", 'π').ToDouble(3));
        Assert.Throws<ArgumentException>(() => new Expression("1", '5'));
        Assert.Throws<ArgumentException>(() => new Expression("1", '^'));
    }

    [Theory]
    [InlineData("(x+1")]
    [InlineData("x+1)")]
    [InlineData("--x")]
    [InlineData("x2")]
    [InlineData("x,1")]
    public void RefusesMalformedFormulas(string formula)
    {
        Assert.Throws<InvalidExpressionException>(() => new Expression(formula).ToDouble(1));
    }

    [Fact]
    public void ReportsWhatItCannotCompute()
    {
        Assert.Equal("无法识别 y 。", Assert.Throws<InvalidExpressionException>(() => new Expression("y+1")).Message);
        Assert.Throws<ArithmeticException>(() => new Expression("0^x").ToDouble(0));
    }

    /// <summary>
    /// Powers group from the right, so 2^3^2 is 2^(3^2) = 512, not 64; int(-1.5) gives -2, so int
    /// rounds down.
    /// </summary>
    [Theory]
    [InlineData("2pi", 0, 2 * Math.PI)]
    [InlineData("(x+1)(x-1)", 3, 8)]
    [InlineData("-x+(-x)*2", 1, -3)]
    [InlineData("1-2-3", 0, -4)]
    [InlineData("2^3^2", 0, 512)]
    [InlineData("e+pi+π", 0, Math.E + 2 * Math.PI)]
    [InlineData(" 2 * X + PI ", 1, 2 + Math.PI)]
    [InlineData("int(x)", -1.5, -2)]
    public void FollowsTheRules(string formula, double x, double expected)
    {
        Assert.Equal(expected, new Expression(formula).ToDouble(x), 12);
    }

    [Fact]
    public void AppliesAFunctionAfterAPower()
    {
        // sin applies to x^2: at 2 this is sin 4, not (sin 2)^2.
        Assert.Equal(Math.Sin(4), new Expression("sinx^2").ToDouble(2), 12);
    }
}
