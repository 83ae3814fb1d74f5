namespace Evtavio.Models
{
    public class User
    {
        public string Token { get; set; }
    }
}
