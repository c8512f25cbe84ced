/*
 * Declares an application model node extension with a BoldDatesInScheduler flag whose default
 * value is true.
 */
namespace OmegaScheduler.Win.Interfaces {
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Model;
	using DevExpress.Xpo;
	using DevExpress.ExpressApp.Actions;
	using DevExpress.ExpressApp.Layout;
	using DevExpress.ExpressApp.Filtering;

	public interface IModelBoldDatesInScheduler : IModelNode {
		[System.ComponentModel.DefaultValueAttribute(true)]
		bool BoldDatesInScheduler { get; set; }
	}
}
