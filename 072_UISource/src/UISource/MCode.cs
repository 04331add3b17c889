/*
 * A plain holder of four settable string properties, with no behavior of its own.
 */
namespace UISource
{
    public class MCode
    {
        public string MCodeName { get; set; }
        public string MCodeDescribe { get; set; }
        public string MCodePath { get; set; }
        public string MCodeValue { get; set; }
    }
}
