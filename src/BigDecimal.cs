/*
 * Does decimal arithmetic on numbers held as plain strings, such as "-12.5", and formats them for
 * display. CheckNumber sorts each input by sign and by whether it has a point. Add and Sub align
 * the integer and fraction digits and work digit by digit, handing over to each other when the
 * signs differ. Mul and Pow strip the point, compute with BigInteger and put the point back
 * through InsertFloatPoint. IsBiggerOrEqualThan compares integer lengths and falls back on Sub,
 * and ToScientific uses it to choose between two-decimal truncation, K/M/B/T suffixes and
 * two-letter suffixes, while PowCatch keeps one shared dictionary of running powers per float
 * base.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Text;
using UnityEngine;

/// <summary>
/// 用来表示大于 9 * 10 ^ 18 的数字
/// 基于字符串实现高位数字的基础运算
/// </summary>
public class BigDecimal
{
    /// <summary>
    /// Index 0 is unused. ToScientific indexes this by level = (digits - 1) / 3, so index 1 is
    /// thousands and 4 is trillions, and a level of 5 or above moves to the two-letter units.
    /// </summary>
    private readonly static string[] unit = new string[] { "NULL", "K", "M", "B", "T" };//1000 为单位，K , M , B , T

    public enum NumberType
    {
        Null, //无效的数字
        Int, //整数
        Float, //小数
    }

    public enum SymbolType
    {
        Positive, //正数
        Negative, //负数
        Zero, //零
    }

    /// <summary>
    /// Result of CheckNumber. A default instance reads as a Null type with a Positive sign, since
    /// those are the first members of each enum.
    /// </summary>
    public struct NumberResultInfo
    {
        public NumberType NumberType;
        public SymbolType SymbolType;

        public NumberResultInfo(NumberType NumberType, SymbolType Operator)
        {
            this.NumberType = NumberType;
            this.SymbolType = Operator;
        }

        public bool IsNumber => NumberType != NumberType.Null;
    }

    /// <summary>
    /// Scans the string once. Digits are accepted, any '.' marks it Float (several points still
    /// count as Float), a leading '-' marks it Negative, and any other character makes it Null.
    /// Only the exact string "0" counts as Zero, so "0.0" or "-0" are classed by their sign
    /// character. An empty string passes as a positive Int.
    /// </summary>
    public static NumberResultInfo CheckNumber(string value)
    {
        NumberResultInfo result = new NumberResultInfo();
        string valueStr = value.ToString();
        // Starts as Int and changes only on a point or a bad character. The sign field keeps its
        // default Positive unless it is set below.
        result.NumberType = NumberType.Int;
        if (value == "0")
        {
            result.SymbolType = SymbolType.Zero;
        }
        else
        {
            for (int i = 0, iMax = valueStr.Length; i < iMax; i++)
            {
                char charValue = valueStr[i];
                if (charValue >= '0' && charValue <= '9')
                {
                    continue;
                }
                else
                {
                    if (charValue == '.')
                    {
                        result.NumberType = NumberType.Float;
                    }
                    else if (charValue == '-')
                    {
                        if (i == 0)
                        {
                            result.SymbolType = SymbolType.Negative;
                        }
                        else
                        {
                            Debug.Log(string.Format("IsNumber : unknown negative operator at {0}", i));
                            break;
                        }
                    }
                    else
                    {
                        Debug.Log(string.Format("IsNumber : unknown char type {0}", charValue));
                        result.NumberType = NumberType.Null;
                        break;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns 0 for empty input or no match, 1 when a digit run matches without the fraction
    /// group, and 2 with it. The pattern is not anchored, so a digit run anywhere in the text is
    /// enough.
    /// </summary>
    [Obsolete("性能开销相对大一些，一般情况下不建议用")]
    private static int IsNumberRegex(string value)
    {
        if (string.IsNullOrEmpty(value)) return 0;

        var trueMatch = System.Text.RegularExpressions.Regex.Match(value, @"(-?)([0-9]+)(\.?[0-9]+)?");
        if (trueMatch.Groups[2].Success)
        {
            if (trueMatch.Groups[3].Success)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            Debug.Log(string.Format("IsNumber Check Error {0}", value));
            return 0;
        }
    }

    /// <summary>
    /// 乘法
    /// </summary>
    /// <param name="mulA">被乘数</param>
    /// <param name="mulB">乘数</param>
    /// <param name="subToInt">是否直接去掉小数</param>
    /// <returns></returns>
    public static string Mul(string mulA, string mulB, bool subToInt = false)
    {
        NumberResultInfo checkA = CheckNumber(mulA);
        NumberResultInfo checkB = CheckNumber(mulB);

        if (checkA.IsNumber == false || checkB.IsNumber == false)
        {
            Debug.Log(string.Format("Mul Type Error , a = {0} , b = {1}", mulA, mulB));
            // Invalid input returns the first operand unchanged rather than throwing.
            return mulA;
        }

        string realA = mulA;
        string realB = mulB;
        int subPointCountA = 0; //A被去掉的小数位数
        int subPointCountB = 0;

        // Counts the digits after the point and then drops it, so "1.25" becomes "125" with 2
        // dropped decimals. The sign stays in the string for BigInteger.Parse.
        if (checkA.NumberType == NumberType.Float)
        {
            subPointCountA = (realA.Length - 1) - realA.IndexOf('.');
            realA = realA.Remove(realA.IndexOf('.'), 1);
        }

        if (checkB.NumberType == NumberType.Float)
        {
            subPointCountB = (realB.Length - 1) - realB.IndexOf('.');
            realB = realB.Remove(realB.IndexOf('.'), 1);
        }

        //把两个字符型数字转成大库支持的类型
        BigInteger bigIntegerA = BigInteger.Parse(realA);
        BigInteger bigIntegerB = BigInteger.Parse(realB);

        BigInteger product = bigIntegerA * bigIntegerB;
        // Only the magnitude is formatted, so the zero padding in InsertFloatPoint can never land
        // in front of a minus sign.
        string result = BigInteger.Abs(product).ToString();

        // Example "1.5" * "-2.25": 15 * -225 = -3375, the magnitude "3375" gets its point at 4 - 1
        // - 2 = 1, giving "3.375", and then "-3.375". A product that truncates to "0" under
        // subToInt gets no minus sign.
        string magnitude = InsertFloatPoint(result, result.Length - subPointCountA - subPointCountB, subToInt);
        return (product.Sign < 0 && magnitude != "0" ? "-" : "") + magnitude;
    }

    /// <summary>
    /// Places a point insertPtr characters from the left of a digit string and tidies the result. A
    /// pointer at or past the end means there are no fractional digits, so the string comes back as
    /// is. A negative pointer first pads zeros on the left: "5" at -2 becomes "005" and then
    /// "0.005". With subToInt the digits from the pointer on are cut off, which rounds toward zero,
    /// and an empty remainder becomes "0".
    /// </summary>
    private static string InsertFloatPoint(string forInsert, int insertPtr, bool subToInt)
    {
        if (forInsert.Contains("."))
        {
            Debug.LogError(string.Format("InsertFloatPointError : {0} has float value", forInsert));
            return forInsert;
        }
        if (insertPtr >= forInsert.Length)
        {
            return forInsert;
        }
        string result = forInsert;
        if (insertPtr < 0)
        {
            result = result.Insert(0, new string('0', insertPtr * -1));
            insertPtr = 0;
        }

        if (subToInt)
        {
            result = result.Substring(0, insertPtr); //只截取 insertPtr 之前的部分，向下取整
        }
        else
        {
            result = result.Insert(insertPtr, "."); //在 insertPtr 处插入小数点
            result = result.TrimEnd('0');//把后面的 0 去掉
        }

        result = result.TrimEnd('.'); //如果全为0,把小数点去掉
        if (result.Length == 0)
        {
            result = "0";
        }
        // Covers a pointer of 0, as in ".5", by adding a leading zero.
        if (result[0] == '.')
        {
            result = result.Insert(0, "0");
        }

        return result;
    }

    /// <summary>
    /// 加法
    /// </summary>
    /// <param name="a">被加数</param>
    /// <param name="b">加数</param>
    /// <param name="lossToInt">是否直接去掉小数</param>
	public static string Add(string a, string b, bool lossToInt = false)
    {
        NumberResultInfo checkA = CheckNumber(a);
        NumberResultInfo checkB = CheckNumber(b);

        if (!checkA.IsNumber || !checkB.IsNumber)
        {
            Debug.LogError(string.Format("BigDecimal Add : Type Error , a = {0} , b = {1}", a, b));
            return a;
        }
        // Only the exact string "0" takes these shortcuts. Other spellings of zero go through the
        // digit loop.
        if (checkA.SymbolType == SymbolType.Zero)
        {
            return b;
        }
        if (checkB.SymbolType == SymbolType.Zero)
        {
            return a;
        }
        bool isNegative = false;
        // With both operands negative, the magnitudes are added and the sign is restored at the
        // end.
        if (checkA.SymbolType == SymbolType.Negative && checkB.SymbolType == SymbolType.Negative)
        {
            a = a.TrimStart('-');
            b = b.TrimStart('-');
            isNegative = true;
        }
        // With mixed signs the task becomes a subtraction of magnitudes: -a + b is b - a, and a +
        // -b is a - b.
        if (checkA.SymbolType == SymbolType.Negative && checkB.SymbolType == SymbolType.Positive)
        {
            a = a.TrimStart('-');
            return Sub(b, a, false);
        }

        if (checkA.SymbolType == SymbolType.Positive && checkB.SymbolType == SymbolType.Negative)
        {
            b = b.TrimStart('-');
            return Sub(a, b, false);
        }

        //获取整数部分和小数部分
        var x1s = a.Split('.');
        string x1f = "";
        var x2s = b.Split('.');
        string x2f = "";
        if (x1s.Length > 1)
        {
            x1f = x1s[1];
        }
        if (x2s.Length > 1)
        {
            x2f = x2s[1];
        }

        // Pads fractions on the right and integer parts on the left so both strings hold the same
        // places: "9.5" and "0.75" become "950" and "075".
        int floatMaxLength = Mathf.Max(x1f.Length, x2f.Length);
        int intMaxLength = Mathf.Max(x1s[0].Length, x2s[0].Length);
        x1f = x1f.PadRight(floatMaxLength, '0');
        x2f = x2f.PadRight(floatMaxLength, '0');
        x1s[0] = x1s[0].PadLeft(intMaxLength, '0');
        x2s[0] = x2s[0].PadLeft(intMaxLength, '0');
        string strA = x1s[0] + x1f;
        string strB = x2s[0] + x2f;

        if (strA.Length != strB.Length)
        {
            Debug.Log(string.Format("BigDecimal Add Error : Length not match,  a = {0} , b = {1}", strA, strB));
            return "";
        }

        // A Stack enumerates from the last pushed item, so digits pushed from the least
        // significant end come back most significant first.
        Stack<char> digits = new Stack<char>();
        bool over = false;
        for (int i = strA.Length - 1; i >= 0; i--)
        {
            // Subtracting 0x60 removes the two '0' character codes (0x30 each). This leaves the
            // digit sum plus carry, which is 0 to 19.
            int c = strA[i] + strB[i] - 0x60 + (over ? 1 : 0);
            over = c >= 10;
            digits.Push((char)(c % 10 + 0x30));
        }
        // A carry left after the top digit adds a new leading 1. For example, "950" + "075" gives
        // "1025", and the point at 4 - 2 = 2 turns it into "10.25".
        if (over)
        {
            digits.Push('1');
        }
        StringBuilder s = new StringBuilder();
        foreach (var i in digits)
        {
            s.Append(i);
        }

        string result = s.ToString();
        if (floatMaxLength > 0)
        {
            // With lossToInt, InsertFloatPoint drops the fraction instead of placing the point.
            result = InsertFloatPoint(result, result.Length - floatMaxLength, lossToInt);
        }
        //如果结果第一位为小数点，补一个0
        if (result[0] == '.')
        {
            result = result.Insert(0, "0");
        }
        if (result[result.Length - 1] == '.')
        {
            result = result.TrimEnd('.');
        }

        if (isNegative)
        {
            result = result.Insert(0, "-");
        }

        x1s = null;
        x2s = null;
        s = null;
        digits = null;
        strA = null;
        strB = null;
        x1f = null;
        x2f = null;
        return result;
    }
    /// <summary>
    /// 减法
    /// </summary>
    /// <param name="a">被减数</param>
    /// <param name="b">减数</param>
    /// <param name="lossToInt">是否直接去掉小数</param>
    /// <returns></returns>
    public static string Sub(string a, string b, bool lossToInt = false)
    {
        NumberResultInfo checkA = CheckNumber(a);
        NumberResultInfo checkB = CheckNumber(b);

        // Invalid input returns an empty string, which IsBiggerOrEqualThan treats as an error.
        if (checkA.IsNumber == false || checkB.IsNumber == false)
        {
            Debug.Log("Type Error");
            return "";
        }

        bool result = false; //结果是否为负数

        // Signs are read from the first characters before any trimming, so after the swap below
        // the mixed-sign branches do not fire.
        char x1Symb = a[0];
        char x2Symb = b[0];
        // -a - (-b) equals b - a, so the magnitudes are swapped and handled as a positive
        // subtraction.
        if (x1Symb == '-' && x2Symb == '-')
        {
            a = a.TrimStart('-');
            b = b.TrimStart('-');
            (a, b) = (b, a);//交换两数位置
        }

        // -a - b is -(a + b).
        if (x1Symb == '-' && x2Symb != '-')
        {
            a = a.TrimStart('-');
            b = b.TrimStart('-');
            return "-" + Add(a, b);
        }

        // a - (-b) is a + b.
        if (x1Symb != '-' && x2Symb == '-')
        {
            b = b.TrimStart('-');
            return Add(a, b);
        }
        //获取整数部分和小数部分
        var x1s = a.Split('.');
        string x1f = "";
        var x2s = b.Split('.');
        string x2f = "";
        if (x1s.Length > 1)
        {
            x1f = x1s[1];
        }
        if (x2s.Length > 1)
        {
            x2f = x2s[1];
        }

        //将小数部分转成同长度的字符串
        int floatMaxLength = Mathf.Max(x1f.Length, x2f.Length);
        int intMaxLength = Mathf.Max(x1s[0].Length, x2s[0].Length);
        x1f = x1f.PadRight(floatMaxLength, '0');
        x2f = x2f.PadRight(floatMaxLength, '0');
        x1s[0] = x1s[0].PadLeft(intMaxLength, '0');
        x2s[0] = x2s[0].PadLeft(intMaxLength, '0');
        string strA = x1s[0] + x1f;
        string strB = x2s[0] + x2f;

        if (strA.Length != strB.Length)
        {
            Debug.LogError("Length Error");
            return "";
        }

        //判断两数字的谁大
        for (int i = 0, iMax = strA.Length; i < iMax; i++)
        {
            // The first differing digit from the left decides which aligned string is larger. The
            // larger one goes into strA so the loop below never ends with a borrow, and the sign
            // flag flips. Equal strings leave the flag unchanged, so equal values give an unsigned
            // 0.
            if (strA[i] > strB[i]) break;//按位比较
            else if (strA[i] < strB[i])
            {
                (strA, strB) = (strB, strA);//按位比较,交换值
                result = !result;
                break;
            }
        }
        Stack<int> digits = new Stack<int>();
        bool borrow = false;
        int digit;
        for (int i = strA.Length - 1; i >= 0; i--)
        {
            // Character codes subtract directly to a digit difference of -10 to 9, and a negative
            // one borrows 10 from the next digit to the left. Example "120" - "105": 0 - 5 gives 5
            // with a borrow, 2 - 0 - 1 gives 1, and 1 - 1 gives 0, so the result is "015".
            digit = strA[i] - strB[i] - (borrow ? 1 : 0);
            borrow = digit < 0;
            if (digit < 0)
            {
                digit += 10;
            }
            digits.Push(digit);
        }
        StringBuilder s = new StringBuilder();
        // Popping returns the most significant digit first.
        while (digits.Count > 0)
        {
            s.Append(digits.Pop());
        }

        //剪掉无意义的0
        string resultSt = s.ToString();
        if (floatMaxLength > 0)
        {
            // Continuing the example for "10.5" - "12": "015" with one decimal becomes "01.5". The
            // leading zero is then trimmed to give "1.5", and the flipped flag makes it "-1.5".
            resultSt = InsertFloatPoint(resultSt, resultSt.Length - floatMaxLength, lossToInt);
            if (resultSt.Contains("."))
            {
                resultSt = resultSt.TrimEnd('0');
            }
        }
        // Leading zeros are trimmed after the point is placed. If this leaves nothing, as for
        // "000", the result is "0".
        resultSt = resultSt.TrimStart('0');
        if (string.IsNullOrEmpty(resultSt))
        {
            resultSt = "0";
        }
        if (resultSt.Length == 0)
        {
            throw new Exception(string.Format("Sub Str Reulst Error , a={0},b={1}", a, b));
        }

        //如果剪掉无意义的0后第一位为小数点，补一个0
        if (resultSt[0] == '.')
        {
            resultSt = resultSt.Insert(0, "0");
        }

        if (result)
        {
            resultSt = resultSt.Insert(0, "-");
        }
        x1s = null;
        x2s = null;
        x1f = null;
        x2f = null;
        strA = null;
        strB = null;
        digits = null;
        s = null;
        return resultSt;
    }

    /// <summary>
    /// Formats the integer part as three significant digits with an exponent: "12345" gives
    /// "1.23E+4" and "-98765.4" gives "-9.87E+4". Digits after the first three are cut off, not
    /// rounded, and trailing zeros go, so "10000" gives "1E+4".
    /// </summary>
    public static string ToScientific_E(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new Exception("Number Arg Error");
        }
        // The untouched input is kept, so values with up to three integer digits come back exactly
        // as given.
        string result = value;
        bool negative = false; //是不是负数
        if (value[0] == '-')
        {
            negative = true;
            value = value.TrimStart('-');
        }

        int index = value.IndexOf('.');
        if (index != -1)
        {
            value = value.Substring(0, index);
        }

        int length = value.Length;
        if ((length - 1) / 3 == 0)
        {
            return result;
        }

        int floatLength = 2;
        string result0 = value.Substring(0, floatLength + 1);
        result0 = InsertFloatPoint(result0, 1, false); //补上小数点
        if (negative)
        {
            result0 = result0.Insert(0, "-");
        }
        return $"{result0}E+{length - 1}";
    }

    /// <summary>
    /// 转化为AAA
    /// </summary>
    public static string ToScientific_AA(string value, int ignoreLeftIntIndex)
    {
        // Needs an optional minus sign and at least four digits at the very start, and anything
        // else yields an empty string. Group 1 always succeeds, matching an empty string when
        // there is no sign.
        var trueMatch2 = System.Text.RegularExpressions.Regex.Match(value, @"^([-]?)([0-9]{4,})");
        if (trueMatch2.Groups[2].Success)
        {
            string negative = "";
            if (trueMatch2.Groups[1].Success)
            {
                negative = trueMatch2.Groups[1].Value;
            }
            string intStr = trueMatch2.Groups[2].Value;

            // This is the integer digit count, sign excluded, minus ignoreLeftIntIndex. With 15
            // from ToScientific, a 16-digit value gives 1, so level 0 and "aa". A 19-digit value
            // gives 4, so level 1 and "ab".
            int intStrLength = Mathf.Max(0, intStr.Length - ignoreLeftIntIndex); //需要保留的长度
            int level = (intStrLength - 1) / 3;
            // The number of leading digits shown before the point, held to 1 to 3 so that each
            // level spans three digits.
            int modValue = intStrLength % 3; //有效数长度
            if (modValue == 0)
            {
                modValue = 3;
            }

            string unitName = GetAABB(level);

            int floatLength = 2;
            // Takes the leading digits of the full integer string, not of the part after the
            // ignored digits, and keeps two more for decimals. For a 19-digit value starting 1234
            // with 15 ignored, modValue is 1, so "123" becomes "1.23" and the output is "1.23 ab".
            string newNumberStr = intStr.Substring(0, Mathf.Clamp(modValue + floatLength, 0, intStr.Length));
            newNumberStr = InsertFloatPoint(newNumberStr, modValue, false);
            return $"{negative}{newNumberStr} {unitName}";
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 等级转成两位字母单位
    /// </summary>
    /// <param name="level">左移的位数</param>
    /// <returns></returns>
    public static string GetAABB(int level)
    {
        // Splits the level into base-26 letters: 0 gives "aa", 25 gives "az", 26 gives "ba" and 27
        // gives "bb".
        int aaLevel = level % 26; //第二位
        int ccLevel = level / 26; //第1位
        return $"{Number2Letters(ccLevel)}{Number2Letters(aaLevel)}";
    }

    /// <summary>
    /// 0 到 25 转 a 到 z
    /// </summary>
    /// <param name="index">index</param>
    /// <returns></returns>
    public static char Number2Letters(float index)
    {
        // Mathf.Repeat wraps the value into the range 0 to 26, so 26 maps to 'a' and -1 maps to
        // 'z'. The cast drops any fraction.
        index = (int)Mathf.Repeat(index, 26);
        return (char)(index + 'a');
    }

    /// <summary>
    /// 转化为科学记数法，超过 10 的 18 次方的数字仅支持：有效数字前保留3位整数，小数不限
    /// </summary>
    /// <param name="originValue"></param>
    /// <returns></returns>
    public static string ToScientific(string originValue)
    {
        // Empty, "0" and invalid inputs all return "0".
        if (string.IsNullOrEmpty(originValue))
        {
            return "0";
        }
        if (originValue == "0")
        {
            return "0";
        }
        NumberResultInfo check = CheckNumber(originValue);
        if (check.NumberType == NumberType.Null)
        {
            Debug.LogError("ToScientific : Number input Error, value=" + originValue);
            return "0";
        }

        string number = originValue;
        if (check.SymbolType == SymbolType.Negative)
        {
            number = number.TrimStart('-');
        }

        // Below 1000 the value is cut, not rounded, to two decimals with trailing zeros removed:
        // "-12.345" gives "-12.34".
        if (IsBiggerOrEqualThan(number, "1000") == false) //保留两位小数
        {
            return SubFloat(originValue, 2, true);
        }

        int index = number.IndexOf('.');
        if (index != -1)
        {
            number = number.Substring(0, index);
        }

        int length = number.Length;
        // The level counts whole groups of three digits after the first. Values with 4 to 6 digits
        // give 1 (K), and 16 or more digits give 5, which is past the table.
        int level = (length - 1) / 3;
        if (level == 0)
        {
            return (check.SymbolType == SymbolType.Negative ? "-" : "") + number;
        }
        else if (level >= unit.Length)
        {
            // Passes the signed input and tells ToScientific_AA to ignore the first 15 digits, the
            // span covered by K to T.
            return ToScientific_AA(originValue, unit.Length * 3);
        }
        // Gives a leading digit count of 1 to 3, with two more kept as decimals. For "1234567",
        // there are 7 digits, level 2 and modVal 1, so "123" becomes "1.23M". "1000" gives "1.00",
        // which is trimmed to "1K".
        int modVal = length % 3;
        if (modVal == 0)
        {
            modVal += 3;
        }

        int floatLength = 2;
        string result = number.Substring(0, floatLength + modVal); //小数点前侧有效数字和最后2位小数
        result = InsertFloatPoint(result, modVal, false); //补上小数点
        return $"{(check.SymbolType == SymbolType.Negative ? "-" : "")}{result}{unit[level]}";
    }

    /// <summary>
    /// 把字符串小数截取到 fLength 位
    /// </summary>
    /// <param name="number"></param>
    /// <param name="fLength"></param>
    /// <param name="subFloatZero">小数去除零尾</param>
    /// <returns></returns>
    public static string SubFloat(string number, int fLength, bool subFloatZero = true)
    {
        // Truncates without rounding: "3.14159" with 2 gives "3.14". With subFloatZero, trailing
        // zeros and a bare point go, so "2.50" gives "2.5" and "7.001" with 2 gives "7". Numbers
        // without a point, invalid input and negative lengths come back unchanged.
        if (CheckNumber(number).IsNumber == false || fLength < 0)
        {
            return number;
        }

        int index = number.IndexOf('.');
        if (index != -1)
        {
            // The clamp stops a length longer than the fraction from reading past the end.
            string result = number.Substring(0, Mathf.Clamp(index + fLength + 1, 0, number.Length));
            if (subFloatZero)
            {
                result = result.TrimEnd('0');
                result = result.TrimEnd('.');
            }
            return result;
        }
        return number;
    }

    /// <summary>
    /// Keeps one running power of _BaseValue as a string, with _Ex as its exponent, so rising
    /// exponents only need to multiply by the missing factor.
    /// </summary>
    public class PowCatchValue
    {
        public float _BaseValue;
        public int _Ex;
        string _CurrentValue;

        public PowCatchValue(float baseValue, int ex)
        {
            _BaseValue = baseValue;
            _Ex = ex;
            _CurrentValue = Pow(baseValue, ex);
        }

        public string GetValue(int ex, int subFloat = -1)
        {
            // A lower exponent recomputes from scratch. A higher one multiplies by base^(ex -
            // _Ex), so going from 10 to 12 multiplies by base^2.
            if (ex != _Ex)
            {
                if (ex < _Ex)
                {
                    _Ex = ex;
                    _CurrentValue = Pow(_BaseValue, _Ex);
                }
                else
                {
                    int clen = ex - _Ex;
                    string subCurrent = Pow(_BaseValue, clen);
                    _CurrentValue = Mul(_CurrentValue, subCurrent);
                    _Ex = ex;
                }
            }
            // Above exponent 100 the stored value itself is truncated to subFloat decimals, so
            // later increases build on the truncated value. A subFloat of -1 turns this off.
            if (_Ex > 100 && subFloat >= 0)
            {
                _CurrentValue = SubFloat(_CurrentValue, subFloat);
            }
            return _CurrentValue;
        }
    }

    static int Capacity = 1000;
    public class PowCatch
    {
        /// <summary>
        /// Shared by all callers and keyed by the float base, with one entry per base.
        /// </summary>
        static Dictionary<float, PowCatchValue> _Catch;
        static PowCatch()
        {
            _Catch = new Dictionary<float, PowCatchValue>();
        }

        public static string TryGetValue(float baseValue, int ex, int subFloat = -1)
        {
            // Once the dictionary holds more than Capacity bases, the next call empties it
            // entirely rather than removing single entries.
            if (_Catch.Count > Capacity)
            {
                _Catch.Clear();
            }
            // A new entry already starts at ex, so its GetValue call needs no further work.
            if (!_Catch.TryGetValue(baseValue, out var pow))
            {
                _Catch.Add(baseValue, new PowCatchValue(baseValue, ex));
            }
            return _Catch[baseValue].GetValue(ex, subFloat);
        }
    }

    public static string PowWithCatch(float a, int ex)
    {
        // Truncates to 10 decimals once the exponent exceeds 100.
        return PowCatch.TryGetValue(a, ex, 10);
    }

    public static string PowWithCatch(float a, int ex, int allowError)
    {
        return PowCatch.TryGetValue(a, ex, allowError);
    }

    //就这么做，不断增乘
    public static string Pow(float a, int ex)
    {
        // Computes a^ex exactly by scaling the float's invariant-culture text to an integer, so
        // 1.5 becomes 15 with one decimal.
        int floatLength = 0;
        string aStr = a.ToString(System.Globalization.CultureInfo.InvariantCulture);
        int index = aStr.IndexOf(".");
        if (index != -1) //去掉小数点
        {
            floatLength = aStr.Length - 1 - index;
            aStr = aStr.Remove(index, 1);
        }


        var begin = BigInteger.Parse(aStr);
        var baseValue = BigInteger.Parse(aStr);
        // Runs ex - 1 times, so an ex of 1 or a negative ex returns the base itself. An ex of 0 gives 1.
        if (ex == 0)
        {
            begin = BigInteger.One;
        }
        for (int i = 0; i < ex - 1; i++)
        {
            begin = begin * baseValue;
        }

        string result = begin.ToString();
        // The product carries floatLength * ex decimals: 15^3 = 3375 with 3 decimals gives
        // "3.375". For an ex of 0 the pointer equals the length, so "1" comes back unchanged.
        return InsertFloatPoint(result, result.Length - floatLength * ex, false);
    }

    /// <summary>
    /// 判断大小
    /// </summary>
    /// <param name="a">左侧数字</param>
    /// <param name="b">右侧数字</param>
    /// <returns>a 是否大于或等于 b</returns>
    public static bool IsBiggerOrEqualThan(string a, string b)
    {
        // Invalid input returns false.
        NumberResultInfo checkA = CheckNumber(a);
        NumberResultInfo checkB = CheckNumber(b);

        if (checkA.IsNumber == false || checkB.IsNumber == false)
        {
            Debug.LogError($"IsBiggerThan Number Error ,比较的两者并非都是合法数字,{a} {b}");
            return false;
        }

        // Identical strings are equal. Equal values written differently, such as "1.0" and "1", go
        // through the checks below.
        if (a == b)
        {
            return true;
        }

        //如果a为0或者正数，b为负数时，a必然比b大
        if (checkA.SymbolType == SymbolType.Positive || checkA.SymbolType == SymbolType.Zero)
        {
            if (checkB.SymbolType == SymbolType.Negative)
            {
                return true;
            }
        }
        //如果b为0或者正数，a为负数时，a必然比b小
        if (checkB.SymbolType == SymbolType.Positive || checkB.SymbolType == SymbolType.Zero)
        {
            if (checkA.SymbolType == SymbolType.Negative)
            {
                return false;
            }
        }

        // For two positives the longer integer part wins, judged by the position of the point or
        // by the full length. This orders the values only when neither has leading zeros. "123.4"
        // against "99" compares 3 with 2 and returns true.
        if (checkA.SymbolType == SymbolType.Positive && checkB.SymbolType == SymbolType.Positive)
        {
            int aIndex = a.Length;
            int bIndex = b.Length;
            if (checkA.NumberType == NumberType.Float)
            {
                aIndex = a.IndexOf('.');
            }
            if (checkB.NumberType == NumberType.Float)
            {
                bIndex = b.IndexOf('.');
            }

            if (aIndex > bIndex)
            {
                return true;
            }
            else if (aIndex < bIndex)
            {
                return false;
            }
        }

        // For two negatives the shorter integer part is the larger value. The minus sign counts in
        // both lengths, so they stay comparable.
        if (checkA.SymbolType == SymbolType.Negative && checkB.SymbolType == SymbolType.Negative)
        {
            int aIndex = a.Length;
            int bIndex = b.Length;
            if (checkA.NumberType == NumberType.Float)
            {
                aIndex = a.IndexOf('.');
            }
            if (checkB.NumberType == NumberType.Float)
            {
                bIndex = b.IndexOf('.');
            }

            if (aIndex < bIndex)
            {
                return true;
            }
            else if (aIndex > bIndex)
            {
                return false;
            }
        }

        // Equal integer lengths, and a zero against a nonzero value, fall through to subtraction,
        // where a result starting with '-' means a is smaller.
        string result = Sub(a, b);
        if (string.IsNullOrEmpty(result))
        {
            Debug.LogError($"比较 {a} {b} 大小时发生错误：Sub Empty Result Error");
            return false;
        }
        if (result[0] == '-')
        {
            return false;
        }
        return true;
    }
}
