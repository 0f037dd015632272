/*
 * Reflection helpers that start at an object's runtime type and walk up its base types. This
 * reaches private fields and methods declared on base classes from a derived instance. Field
 * throws MissingFieldException and Call throws MissingMethodException when nothing matches.
 */
using System;
using System.Reflection;

/// <summary>Reads, writes and calls the game's non-public members, for tests that set a starting state.</summary>
public static class Members
{
	const BindingFlags BF = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public static FieldInfo Field(Type t, string n)
	{
		for (; t != null; t = t.BaseType) {
			// DeclaredOnly limits each lookup to one level; the loop visits every level, so a
			// base's private member is still found.
			var f = t.GetField(n, BF | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new MissingFieldException(n);
	}

	public static T Get<T>(object o, string n) => (T)Field(o.GetType(), n).GetValue(o);
	public static void Set(object o, string n, object v) => Field(o.GetType(), n).SetValue(o, v);

	public static void Call(object o, string n, params object[] a)
	{
		for (var t = o.GetType(); t != null; t = t.BaseType) {
			foreach (var m in t.GetMethods(BF | BindingFlags.DeclaredOnly))
				if (m.Name == n && m.GetParameters().Length == a.Length) {
					m.Invoke(o, a);
					return;
				}
		}
		throw new MissingMethodException(n);
	}
}
