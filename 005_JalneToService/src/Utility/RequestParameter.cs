/*
 * Holds one name and value pair of strings. The empty constructor leaves both null, to be set
 * through the properties afterward.
 */
namespace JalneTo.Service.Utility
{
    public class RequestParameter
    {
        public RequestParameter()
        {
        }

        public RequestParameter(string parameterName, string value)
        {
            ParameterName = parameterName;
            ParameterValue = value;
        }
        public string ParameterName { get; set; }

        public string ParameterValue { get; set; }
    }
}
