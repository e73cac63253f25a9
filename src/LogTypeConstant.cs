/*
 * Holds the "Service" log-type label as a constant, inlined wherever it is used.
 */
namespace MedicalManage.Constant
{
    public static class LogTypeConstant
    {
        public const string LogTypeService = "Service";
    }
}
