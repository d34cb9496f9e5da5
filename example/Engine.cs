using System;
using System.Reflection;

/// <summary>
/// The engine's part that a scene plays: it sets serialized fields, private or declared on a base
/// class, as the scene file would.
/// </summary>
static class Engine
{
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException(field);
    }
}
