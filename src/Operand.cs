/*
 * Wraps a value with a type tag, taken either directly or worked out from the operand text. It
 * also has a Key property that neither constructor sets.
 */
using System;
using System.Runtime.CompilerServices;

#region Operand

public class Operand
{
    public Operand(OperandType type, object value)
    {
        this.Type = type;
        this.Value = value;
    }
    public Operand(string opd, object value)
    {
        this.Type = ConvertOperand(opd);
        this.Value = value;
    }
    public OperandType Type { get; set; }
    public string Key { get; set; }
    public object Value { get; set; }
    /// <summary>
    /// 转换操作数类型
    /// </summary>
    /// <param name="opd"></param>
    /// <returns></returns>
    public static OperandType ConvertOperand(string opd)
    {
        // The checks run in order, so text containing '(' is FUNC even if it would parse as a
        // number, and "12" is NUMBER before the date parse is tried. Both parses use the current
        // culture.
        if (opd.IndexOf("(") > -1)
            return OperandType.FUNC;
        if (IsNumber(opd))
            return OperandType.NUMBER;
        if (IsDate(opd))
            return OperandType.DATE;
        return OperandType.STRING;
    }
    /// <summary>
    /// Any object is judged through ToString, so a null value throws.
    /// </summary>
    public static bool IsNumber(object value)
    {
        double dbVal;
        return double.TryParse(value.ToString(), out dbVal);

    }
    public static bool IsDate(object value)
    {
        DateTime dtVal;
        return DateTime.TryParse(value.ToString(), out dtVal);
    }
}


#endregion
