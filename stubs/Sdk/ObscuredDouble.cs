// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredDouble: holds a double and behaves like it.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredDouble
    {
        private readonly double _Value;

        private ObscuredDouble(double value)
        {
            _Value = value;
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public override string ToString()
        {
            return _Value.ToString();
        }
    }
}
