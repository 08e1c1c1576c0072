/*
 * Holds a 128-bit asset GUID as four serialized ints and converts it to and from a 32-character
 * lowercase hex string. Equality compares all four fields, directly in the operators and through a
 * Hash128 in Equals, so both agree. ToGUID and FromGUID carry each field through eight hex digits,
 * treating the int bits as unsigned so negative fields round-trip.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// A structure that represents an asset in the asset bundle
    /// </summary>
    /// <remarks>
    /// This struct represents a 128 bit wide guid.
    /// Asset guids that are build in the editor are reproducable and persistant.
    /// This guid has a custom struct layout, because the UnityEditor.GUID datatype is not exposed to scripts.
    /// </remarks>
    [Serializable]
	public struct SceneReference : IEquatable<SceneReference>
    {
        #region fields

        [SerializeField] private int m_G;
        [SerializeField] private int m_U;
        [SerializeField] private int m_I;
        [SerializeField] private int m_D;

        #endregion
        
        #region properties

        private Hash128 hash
        {
            // Casting to uint keeps the bits, so negative fields become large unsigned parts of
            // the Hash128.
            get { return new Hash128((uint)m_G, (uint)m_U, (uint)m_I, (uint)m_D); }
        }

        public bool isValid
        {
            get
            {
                // Any non-zero bit in any field makes the reference valid; default(SceneReference)
                // is therefore not valid.
                return (m_G | m_U | m_I | m_D) != 0;
            }
        }

        #endregion
        
        #region operators

        public static bool operator == (SceneReference x, SceneReference y)
        {
            if (x.m_G != y.m_G)
            {
                return false;
            }
            
            if (x.m_U != y.m_U)
            {
                return false;
            }
            
            if (x.m_I != y.m_I)
            {
                return false;
            }
            
            if (x.m_D != y.m_D)
            {
                return false;
            }

            return true;
        }

        public static bool operator != (SceneReference x, SceneReference y)
        {
            if (x.m_G != y.m_G)
            {
                return true;
            }
            
            if (x.m_U != y.m_U)
            {
                return true;
            }
            
            if (x.m_I != y.m_I)
            {
                return true;
            }
            
            if (x.m_D != y.m_D)
            {
                return true;
            }

            return false;
        }

        #endregion
        
        #region base

        public override bool Equals(object obj)
        {
            if (obj is SceneReference)
            {
                return Equals((SceneReference)obj);
            }

            // Objects that are not a SceneReference fall back to ValueType.Equals.
            return base.Equals(obj);
        }

        public bool Equals(SceneReference other)
        {
            return other.hash == hash;
        }

        public override int GetHashCode()
        {
            // XOR of shifted field hashes; equal references always get equal codes, though
            // distinct references may collide.
            return m_G.GetHashCode() ^ (m_U.GetHashCode() << 2) ^ (m_I.GetHashCode() >> 2) ^ (m_D.GetHashCode() >> 1);
        }
        
        public override string ToString()
        {
            return "guid: " + ToGUID(this);
        }
        
        
        public static string ToGUID(SceneReference v)
        {
            return ToGUID(v.m_G, v.m_U, v.m_I, v.m_D);
        }

        public static string ToGUID(int a, int b, int c, int d)
        {
            // Each int becomes exactly eight lowercase hex digits in two's complement, so
            // ToGUID(1, 255, 0, -1) gives "00000001000000ff00000000ffffffff".
            return string.Format("{0:x08}{1:x08}{2:x08}{3:x08}", a, b, c, d);
        }

        public static SceneReference FromGUID(string assetGUID)
        {
            SceneReference result = new SceneReference();
            // The out parameters write straight into the fields of the local struct, which is then
            // returned.
            FromGUID(assetGUID, out result.m_G, out result.m_U, out result.m_I, out result.m_D);
            return result;
        }

        public static void FromGUID(string assetGUID, out int a, out int b, out int c, out int d)
        {
            // Expects at least 32 hex characters; each eight-character slice is parsed as uint and
            // cast back, so "ffffffff" yields -1 and matches ToGUID. A shorter string makes
            // Substring throw, and non-hex text makes Parse throw.
            a = (int)uint.Parse(assetGUID.Substring(0, 8), NumberStyles.HexNumber);
            b = (int)uint.Parse(assetGUID.Substring(8, 8), NumberStyles.HexNumber);
            c = (int)uint.Parse(assetGUID.Substring(16, 8), NumberStyles.HexNumber);
            d = (int)uint.Parse(assetGUID.Substring(24, 8), NumberStyles.HexNumber);
        }
        
        #endregion
	}
}
