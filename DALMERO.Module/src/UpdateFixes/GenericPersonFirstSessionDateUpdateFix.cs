/*
 * Declares a class with no members; nothing here runs or stores data.
 */
using MilaRix.Interfaces.UpdateScripting;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Updating;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.UpdateFixes
{
    public class GenericPersonFirstSessionDateUpdateFix
    {
    }
}
