/*
 * Plain data classes that the JSON and BSON samples fill in, serialize and read back; the subclass
 * only adds one more string property.
 */
using System.Collections.Generic;

namespace DustinHorne.Json.Examples
{
    public class JNSimpleObjectModel
    {
        public int IntValue { get; set; }
        public float FloatValue { get; set; }
        public string StringValue { get; set; }
        public List<int> IntList { get; set; }
        public JNObjectType ObjectType { get; set; }
    }

    public class JNSubClassModel : JNSimpleObjectModel
    {
        public string SubClassStringValue { get; set; }
    }
}
