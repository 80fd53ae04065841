/*
 * Registration request fields: nickname, phone, password, and a code with its random key. The
 * smaller result shape returned afterwards carries only nickname, phone and password.
 */
namespace QuaviTix.Models
{
    public class RegisterModel
    {
        public string nickname { get; set; }
        public string phone { get; set; }
        public string code { get; set; }
        public string pwd { get; set; }
        public string randkey { get; set; }
    }

    public class ResultRegisterModel
    {
        public string nickname { get; set; }
        public string phone { get; set; }
        public string pwd { get; set; }
    }
}
