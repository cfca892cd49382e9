 

/*
 * Carries an outcome as a success flag plus a message string.
 */
namespace ScaleDataLib
{
    public class ResultData
    {
        public bool isSuccess { get; set; }
        public string msg { set; get; }
    }
}
