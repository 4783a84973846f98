global using assStd;

namespace assStd
{
    /// <summary>
    /// Node kinds as the standard XML stores them in its Type attributes. NODE_ITERATION and
    /// NODE_ITER_PARAM, NODE_VARIABLE and NODE_RUNTIME_VAR name the same nodes.
    /// </summary>
    public enum NODE_TYPE
    {
        NODE_CATEGORY = 0,
        NODE_CHECK_BOX = 1,
        NODE_RADIO_BUTTON = 2,
        NODE_ENUMERATION = 3,
        NODE_NUM_UP_DOWN = 4,
        NODE_TEXT = 5,
        NODE_TABLE = 6,
        NODE_ROUTINE = 10,
        NODE_PROMPT = 11,
        NODE_COUNT_DOWN = 12,
        NODE_COUNT_ALARM = 13,
        NODE_IF = 14,
        NODE_FOR_LOOP = 15,
        NODE_ITERATION = 16,
        NODE_ITER_PARAM = NODE_ITERATION,
        NODE_VARIABLE = 17,
        NODE_RUNTIME_VAR = NODE_VARIABLE,
        NODE_PASS_CHECK = 20,
        NODE_IGNORE_TABLE = 21,
        NODE_HINT_DIAGRAM = 22,
        NODE_RECORD = 30,
        NODE_TEST = 31,
    }

    /// <summary>
    /// Argument and return types of device routines. The value indexes the signature letters of
    /// assDeviceSDK; values from PARAM_INT_ENUM on count as int.
    /// </summary>
    public enum API_PARAM_TYPE
    {
        PARAM_VOID = 0,
        PARAM_INT = 1,
        PARAM_UNSIGNED = 2,
        PARAM_FLOAT = 5,
        PARAM_DOUBLE = 6,
        PARAM_BOOL = 7,
        PARAM_CHAR_PTR = 8,
        PARAM_PV = 10,
        PARAM_PV_DEFER = 11,
        PARAM_INT_ENUM = 100,
        LEAD_VALUE_TYPE = 101,
    }

    public enum EnumBoolean_E
    {
        ENUM_BOOLEAN_EQUAL = 0,
        ENUM_BOOLEAN_NOT_EQUAL = 1,
        ENUM_BOOLEAN_LESS_THAN = 2,
        ENUM_BOOLEAN_EQUAL_LESS = 3,
        ENUM_BOOLEAN_GREAT_THAN = 4,
        ENUM_BOOLEAN_EQUAL_GREAT = 5,
        MAX_TOKEN = 6,
        ENUM_BOOLEAN_NULL = MAX_TOKEN,
    }
}
