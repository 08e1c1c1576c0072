/*
 * Replaces every match under the given comparison and treats a null newValue as empty. It returns
 * the input unchanged when the input or oldValue is empty, or when oldValue and newValue compare
 * equal.
 */
using System;

public static class ZzzString
{
    public static String Replace(this String self, String oldValue, String newValue, StringComparison comparisonType)
    {
        newValue = newValue ?? String.Empty;
        if(String.IsNullOrEmpty(self) || String.IsNullOrEmpty(oldValue) || oldValue.Equals(newValue, comparisonType))
        {
            return self;
        }

        int foundAt = 0;
        while((foundAt = self.IndexOf(oldValue, foundAt, comparisonType)) != -1)
        {
            self = self.Remove(foundAt, oldValue.Length).Insert(foundAt, newValue);
            // The search resumes after the inserted text, so replacing "a" with "aa" in "a" gives
            // "aa" without looping.
            foundAt += newValue.Length;
        }

        return self;
    }
}
