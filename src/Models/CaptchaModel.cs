/*
 * Plain data holder for the captcha fields ms, rand_key and code.
 */
namespace QuaviTix.Models
{
    public class CaptchaModel
    {
        public string ms { get; set; }
        public string rand_key { get; set; }
        public string code { get; set; }
    }
}
