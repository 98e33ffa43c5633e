// Stand-in for the registration client CommonRegister: the account limits its server sends back.
namespace CommonRegister.Models.HttpJsons
{
    public class LogonAuthData
    {
        public int total_pcs { get; set; }

        public int total_devices { get; set; }

        public int used_pcs { get; set; }

        public int used_devices { get; set; }
    }
}
