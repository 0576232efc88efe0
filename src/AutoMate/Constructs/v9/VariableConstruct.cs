/*
 * Stores one workflow variable of kind Variable, keeping its initial and current values as
 * separate strings. DataType and VariableType are ints not interpreted here, and Private and
 * Parameter start false.
 */
namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 workflow variable (ParentID is the workflow).
    /// </summary>
    public class VariableConstruct : ObjectConstruct
    {
        public VariableConstruct()
        {
            Type = v10.ConstructType.Variable;
        }

        public int DataType { get; set; }

        public int VariableType { get; set; }

        public string InitalValue { get; set; }

        public string CurrentValue { get; set; }

        public string Description { get; set; }

        public bool Private { get; set; }

        public bool Parameter { get; set; }
    }
}
