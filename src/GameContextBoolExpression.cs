using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// A condition over GameContext values, such as "og_kill_target_count>=3" or "st_a>=1&amp;&amp;og_b&lt;2":
/// comparisons (&gt;= &lt;= == != &gt; &lt;) joined left to right by &amp;&amp; and ||. values holds the operands
/// in order, so values[1] is the 3 above; gameContextKeys holds the operands that are context keys.
/// </summary>
public class GameContextBoolExpression
{
	private static readonly Dictionary<string, GameContextBoolExpression> cache = new Dictionary<string, GameContextBoolExpression>();

	public List<string> values = new List<string>();
	public List<string> gameContextKeys = new List<string>();
	// The comparison of each pair of operands, then the join to the next pair.
	private readonly List<string> operators = new List<string>();

	public static GameContextBoolExpression Get(string expr)
	{
		GameContextBoolExpression exp;
		if (!cache.TryGetValue(expr, out exp))
		{
			exp = new GameContextBoolExpression();
			string[] tokens = Regex.Split(expr, @"(>=|<=|==|!=|&&|\|\||>|<)");
			for (int i = 0; i < tokens.Length; i++)
			{
				string token = tokens[i].Trim();
				double number;
				if (i % 2 == 1)
				{
					exp.operators.Add(token);
				}
				else
				{
					exp.values.Add(token);
					if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					{
						exp.gameContextKeys.Add(token);
					}
				}
			}
			cache[expr] = exp;
		}
		return exp;
	}

	public bool Evaluate()
	{
		bool result = true;
		string join = "&&";
		for (int pair = 0; 2 * pair + 1 < values.Count; pair++)
		{
			double a = Value(values[2 * pair]), b = Value(values[2 * pair + 1]);
			bool holds;
			switch (operators[2 * pair])
			{
				case ">=": holds = a >= b; break;
				case "<=": holds = a <= b; break;
				case "==": holds = a == b; break;
				case "!=": holds = a != b; break;
				case ">": holds = a > b; break;
				default: holds = a < b; break;
			}
			result = join == "&&" ? result && holds : result || holds;
			if (2 * pair + 1 < operators.Count)
			{
				join = operators[2 * pair + 1];
			}
		}
		return result;
	}

	private static double Value(string operand)
	{
		double number;
		return double.TryParse(operand, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : GameContext.Instance.GetKv<double>(operand);
	}
}
