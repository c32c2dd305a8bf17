// Stand-in for the CodeStage anti-cheat obscured types: values kept XOR-ed with a key in memory,
// recovered on read, and ObscuredPrefs storing its keys and values hidden in PlayerPrefs.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    static class CryptoKey
    {
        static int counter;
        public static int Next() { return (System.Threading.Interlocked.Increment(ref counter) * 0x2F6B4C1D) ^ 0x5A3C96E1; }
    }

    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] private int currentCryptoKey;
        [SerializeField] private int hiddenValue;
        [SerializeField] private bool inited;
        /// <summary>
        /// Never set or compared in this stub, so nothing detects cheating. The library checks it
        /// against the real value on each read while its ObscuredCheatingDetector runs.
        /// </summary>
        [SerializeField] private int fakeValue;
        [SerializeField] private bool fakeValueActive;

        ObscuredInt(int value)
        {
            currentCryptoKey = CryptoKey.Next();
            hiddenValue = value ^ currentCryptoKey;
            inited = true;
            fakeValue = 0;
            fakeValueActive = false;
        }

        int Value { get { return inited ? hiddenValue ^ currentCryptoKey : 0; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }

        public override string ToString() { return Value.ToString(); }
        public string ToString(string format) { return Value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] private int currentCryptoKey;
        [SerializeField] private int hiddenValue;
        [SerializeField] private bool inited;
        [SerializeField] private float fakeValue;
        [SerializeField] private bool fakeValueActive;

        ObscuredFloat(float value)
        {
            currentCryptoKey = CryptoKey.Next();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
            inited = true;
            fakeValue = 0;
            fakeValueActive = false;
        }

        float Value { get { return inited ? BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey) : 0f; } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Value; }

        public override string ToString() { return Value.ToString(); }
        public string ToString(string format) { return Value.ToString(format); }
    }

    public static class ObscuredPrefs
    {
        const string Mask = "ObscuredPrefs";

        /// <summary>
        /// Only a fixed XOR mask and Base64, with no integrity hash, so an edited stored value is
        /// read back without the library's alteration detection.
        /// </summary>
        static string Hide(string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < b.Length; i++) b[i] ^= (byte)Mask[i % Mask.Length];
            return Convert.ToBase64String(b);
        }

        static string Reveal(string hidden)
        {
            byte[] b = Convert.FromBase64String(hidden);
            for (int i = 0; i < b.Length; i++) b[i] ^= (byte)Mask[i % Mask.Length];
            return Encoding.UTF8.GetString(b);
        }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(Hide(key)); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(Hide(key), Hide(value)); }
        public static string GetString(string key)
        {
            string k = Hide(key);
            return PlayerPrefs.HasKey(k) ? Reveal(PlayerPrefs.GetString(k)) : string.Empty;
        }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static int GetInt(string key)
        {
            int value;
            return int.TryParse(GetString(key), out value) ? value : 0;
        }
    }
}
