using System;
using AnnotationControls.AnnotationItems;

namespace AnnotationControls.Utils {
    /// <summary>
    /// Creates items in the toolbox's current colour and size; the caller adds them to the helper.
    /// </summary>
    internal class AnnotationItemFactory {
        private AnnotationHelper aHelper;

        public AnnotationItemFactory(AnnotationHelper helper) {
            aHelper = helper;
        }
        public T CreateAnnotationItem<T>() where T : AnnotationItem, new() {
            return new T { AnnotationColor = aHelper.Toolbox.SelectedColor, AnnotationSize = aHelper.Toolbox.SelectedSize };
        }
    }
}
