/*
 * Turns any object into a JSON string with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace MedicalManage.Common.Serialize
{
    public static class MelvoBexJsonHelper
    {
        public static string Serialize<T>(T entity)
        {
            return JsonConvert.SerializeObject(entity);
        }
    }
}
