/*
 * Returns the device's default Java Locale as text, such as "en_US" in Java's usual
 * language_COUNTRY form; the editor always gets "de".
 */
using UnityEngine;

public class SystemLocaleWrapper : MonoBehaviour {

    public static string GetPreferredLocale() {
        if( Application.isEditor )
            return "de";

        using (AndroidJavaClass cls_locale = new AndroidJavaClass("java.util.Locale")) {
            using(AndroidJavaObject obj_locale = cls_locale.CallStatic<AndroidJavaObject>("getDefault")) {
                return obj_locale.Call<string>("toString");
            }
        }
    }
}
