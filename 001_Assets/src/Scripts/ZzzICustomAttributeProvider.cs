/*
 * Returns the first attribute of type T on a type or member, or null when there is none; inherit
 * is passed straight to GetCustomAttributes.
 */
using System;
using System.Reflection;

public static class ZzzICustomAttributeProvider
{
    public static T GetCustomAttribute<T>(this ICustomAttributeProvider self, bool inherit) where T : Attribute
    {
        var attributes = self.GetCustomAttributes(typeof(T), inherit);

        if(attributes.Length > 0)
        {
            return attributes[0] as T;
        }

        return null;
    }
}
