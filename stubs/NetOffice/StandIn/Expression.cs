// Stand-in for Office's object model: the arithmetic Word's Range.Calculate does.
using System.Globalization;

namespace NetOffice.StandIn
{
    /// <summary>Evaluates numbers with + - * / and brackets; anything else gives 0.</summary>
    internal sealed class Expression
    {
        private readonly string text;
        private int position;

        private Expression(string text)
        {
            this.text = text ?? string.Empty;
        }

        public static float Evaluate(string text)
        {
            var expression = new Expression(text);
            var value = expression.Sum();
            expression.SkipSpaces();
            return value.HasValue && expression.position == expression.text.Length ? (float)value.Value : 0f;
        }

        private double? Sum()
        {
            var value = Product();
            while (value.HasValue && (Take('+') || Peek('-')))
            {
                var negative = Take('-');
                var next = Product();
                value = next.HasValue ? value + (negative ? -next : next) : null;
            }

            return value;
        }

        private double? Product()
        {
            var value = Factor();
            while (value.HasValue && (Peek('*') || Peek('/')))
            {
                var divide = Take('/');
                Take('*');
                var next = Factor();
                value = !next.HasValue || (divide && next == 0) ? null : divide ? value / next : value * next;
            }

            return value;
        }

        private double? Factor()
        {
            if (Take('-'))
            {
                return -Factor();
            }

            if (Take('('))
            {
                var value = Sum();
                return Take(')') ? value : null;
            }

            SkipSpaces();
            var start = position;
            while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
            {
                position++;
            }

            return double.TryParse(text.Substring(start, position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                ? number
                : (double?)null;
        }

        private bool Peek(char c)
        {
            SkipSpaces();
            return position < text.Length && text[position] == c;
        }

        private bool Take(char c)
        {
            if (!Peek(c))
            {
                return false;
            }

            position++;
            return true;
        }

        private void SkipSpaces()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
        }
    }
}
