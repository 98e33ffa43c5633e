// Stand-in for the outside library TS.Common: its renewal screens re-expose the MVVM base class.
namespace TS.Common.RenewBuy
{
    public abstract class BindBase : TS.MvvmLight.BindBase
    {
    }
}
