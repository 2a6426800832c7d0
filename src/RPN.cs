/*
 * Turns a config formula into postfix tokens with the shunting-yard method and computes it with a
 * value stack. Parse must return true before Evaluate is called, since Evaluate reads whatever
 * tokens the last Parse left, including those of a failed one. Numbers become Operand objects and
 * operators stay as chars in the same list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Kinds of operand that Operand tells apart.
/// </summary>
public enum OperandType
{
    FUNC,
    NUMBER,
    DATE,
    STRING
}

/// <summary>
/// Reverse Polish notation calculator for the config formulas: numbers with decimals, + - * / ^ and
/// brackets. Parse turns the formula into postfix order; Evaluate computes it.
/// </summary>
public class RPN
{
    private readonly List<object> _Tokens = new List<object>();

    public bool Parse(string expression)
    {
        _Tokens.Clear();
        if (string.IsNullOrEmpty(expression))
        {
            return false;
        }
        var ops = new Stack<char>();
        // True at the start, after '(' and after an operator; there a '-' begins a negative number
        // instead of being a minus, as in 2*-3.
        var expectOperand = true;
        for (int i = 0; i < expression.Length; i++)
        {
            var c = expression[i];
            if (char.IsWhiteSpace(c))
            {
                continue;
            }
            if (char.IsDigit(c) || c == '.' || (c == '-' && expectOperand))
            {
                var start = i;
                i++;
                // Also takes an exponent sign right after E, so 1.5e-3 stays one number.
                while (i < expression.Length && (char.IsDigit(expression[i]) || expression[i] == '.'
                    || expression[i] == 'E' || expression[i] == 'e'
                    || ((expression[i] == '+' || expression[i] == '-') && (expression[i - 1] == 'E' || expression[i - 1] == 'e'))))
                {
                    i++;
                }
                var text = expression.Substring(start, i - start);
                // Steps back so the for loop's increment lands on the first character after the
                // number.
                i--;
                if (!Operand.IsNumber(text))
                {
                    return false;
                }
                _Tokens.Add(new Operand(OperandType.NUMBER, double.Parse(text, CultureInfo.InvariantCulture)));
                expectOperand = false;
            }
            else if (c == '(')
            {
                ops.Push(c);
                expectOperand = true;
            }
            else if (c == ')')
            {
                while (ops.Count > 0 && ops.Peek() != '(')
                {
                    _Tokens.Add(ops.Pop());
                }
                // No '(' was found, so the ')' has no match.
                if (ops.Count == 0)
                {
                    return false;
                }
                ops.Pop();
                expectOperand = false;
            }
            else if (Priority(c) > 0)
            {
                if (expectOperand)
                {
                    return false;
                }
                // ^ is right-associative; the others are left-associative.
                while (ops.Count > 0 && ops.Peek() != '('
                    && (Priority(ops.Peek()) > Priority(c) || (Priority(ops.Peek()) == Priority(c) && c != '^')))
                {
                    _Tokens.Add(ops.Pop());
                }
                // Example: in 8-3-2 the second minus pops the first, giving (8-3)-2 = 3; in 2^3^2
                // nothing pops, giving 2^9 = 512.
                ops.Push(c);
                expectOperand = true;
            }
            else
            {
                return false;
            }
        }
        while (ops.Count > 0)
        {
            var op = ops.Pop();
            // A '(' left over had no ')'.
            if (op == '(')
            {
                return false;
            }
            _Tokens.Add(op);
        }
        // False when the formula is blank or ends in an operator.
        return !expectOperand;
    }

    public double Evaluate()
    {
        var values = new Stack<double>();
        foreach (var token in _Tokens)
        {
            if (token is Operand operand)
            {
                values.Push((double)operand.Value);
                continue;
            }
            // Right is popped first because it was pushed last; for 7 2 - this gives 7-2 = 5.
            var right = values.Pop();
            var left = values.Pop();
            switch ((char)token)
            {
                case '+': values.Push(left + right); break;
                case '-': values.Push(left - right); break;
                case '*': values.Push(left * right); break;
                case '/': values.Push(left / right); break;
                case '^': values.Push(Math.Pow(left, right)); break;
            }
        }
        // Any count other than one, such as zero after parsing "()", gives 0.
        return values.Count == 1 ? values.Pop() : 0;
    }

    /// <summary>
    /// Zero marks any non-operator, which Parse rejects.
    /// </summary>
    private static int Priority(char op)
    {
        switch (op)
        {
            case '+':
            case '-':
                return 1;
            case '*':
            case '/':
                return 2;
            case '^':
                return 3;
            default:
                return 0;
        }
    }
}
