// Stands in for Keiwando.BigInteger: an unbounded integer handed on to System.Numerics.BigInteger.
namespace Keiwando.BigInteger
{
    public struct BigInteger
    {
        readonly System.Numerics.BigInteger value;

        BigInteger(System.Numerics.BigInteger tmpValue) { value = tmpValue; }
        public BigInteger(string tmpText) { value = System.Numerics.BigInteger.Parse(tmpText); }

        public static implicit operator BigInteger(long tmpValue) { return new BigInteger(tmpValue); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }

        public override string ToString() { return value.ToString(); }
    }
}
