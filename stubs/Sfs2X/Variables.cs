// Stand-in for the SmartFox 2X client API (Sfs2X.Entities.Variables): user, room and buddy
// variables, a name with a value. The value is kept as given (int, double, bool, string,
// SFSObject, SFSArray); the typed getters convert numbers.
using System;
using System.Globalization;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public enum VariableType { NULL, BOOL, INT, DOUBLE, STRING, OBJECT, ARRAY }

    public interface Variable
    {
        string Name { get; }
        VariableType Type { get; }
        object Value { get; }
        bool GetBoolValue();
        int GetIntValue();
        double GetDoubleValue();
        string GetStringValue();
        bool IsNull();
    }

    public interface UserVariable : Variable { }
    public interface RoomVariable : Variable { }
    public interface BuddyVariable : Variable { }

    public abstract class BaseVariable : Variable
    {
        protected BaseVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; }
        public object Value { get; }

        public VariableType Type =>
            Value == null ? VariableType.NULL : Value is bool ? VariableType.BOOL : Value is string ? VariableType.STRING
            : Value is ISFSObject ? VariableType.OBJECT : Value is ISFSArray ? VariableType.ARRAY
            : Value is double || Value is float ? VariableType.DOUBLE : VariableType.INT;

        public bool GetBoolValue() => Value != null && Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
        public int GetIntValue() => Value == null ? 0 : Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        public double GetDoubleValue() => Value == null ? 0 : Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        public string GetStringValue() => Value as string ?? (Value == null ? null : Convert.ToString(Value, CultureInfo.InvariantCulture));
        public bool IsNull() => Value == null;
        public override string ToString() => "[" + GetType().Name + ": " + Name + ", " + Type + ", " + Value + "]";
    }

    public class SFSUserVariable : BaseVariable, UserVariable
    {
        public SFSUserVariable(string name, object val) : base(name, val) { }
    }

    public class SFSRoomVariable : BaseVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val) { }
    }

    public class SFSBuddyVariable : BaseVariable, BuddyVariable
    {
        public SFSBuddyVariable(string name, object val) : base(name, val) { }
    }
}
