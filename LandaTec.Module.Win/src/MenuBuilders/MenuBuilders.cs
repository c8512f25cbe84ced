// AddFieldDetailsVC and AutoOrderFieldDetailsVC import this namespace but use nothing from it.
namespace LandaTec.Module.Win.MenuBuilders
{
}
