using System;

namespace Assets.Scripts.Battle.CoBattle.Event
{
    /// <summary>
    /// A notification with its values in order (a co-battle packet: the command, the sender's
    /// party index, the data).
    /// </summary>
    public class NormalEventArgs : EventArgs
    {
        public object[] Params;

        public NormalEventArgs(params object[] iParams)
        {
            Params = iParams;
        }

        /// <summary>
        /// The value at the index as T; the default of T when the arguments are not a
        /// NormalEventArgs or have no such value.
        /// </summary>
        public static T GetParam<T>(EventArgs e, int iIndex)
        {
            NormalEventArgs _args = e as NormalEventArgs;
            if (_args == null || _args.Params == null || iIndex < 0 || iIndex >= _args.Params.Length)
            {
                return default(T);
            }
            object _value = _args.Params[iIndex];
            if (_value is T)
            {
                return (T)_value;
            }
            if (typeof(T).IsEnum && _value != null)
            {
                return (T)Enum.ToObject(typeof(T), _value);
            }
            return (T)Convert.ChangeType(_value, typeof(T));
        }
    }
}
