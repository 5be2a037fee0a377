/*
 * Puts a space before each capital after the first letter, so "TimeAttack" becomes "Time Attack".
 */
using System.Text;

public static class Tools
{
    public static string DividedByUpperCaseString(string s)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            if (i > 0 && char.IsUpper(s[i]))
                sb.Append(' ');
            sb.Append(s[i]);
        }
        return sb.ToString();
    }
}
