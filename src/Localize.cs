using System;
using System.Linq.Expressions;

/// <summary>
/// Looks texts up by key. A key is the name of a Messages field, and English, the one language
/// shipped, is the text that field holds.
/// </summary>
public class Localize
{
    public static Localize Instance = new Localize();

    public string GetTextValue(string key)
    {
        return (string)typeof(Messages).GetField(key).GetValue(null);
    }

    /// <summary>
    /// Gives the name of the field the expression reads: () => Messages.ok gives "ok".
    /// </summary>
    public static string GetMemberName(Expression<Func<string>> member)
    {
        return ((MemberExpression)member.Body).Member.Name;
    }
}
