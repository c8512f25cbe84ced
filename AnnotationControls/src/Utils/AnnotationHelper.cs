/*
 * Holds the annotation items, the current selection and the helper objects that the tools and the
 * drawing panel share. The constructor builds a PositionManager, then the ToolBox, the item
 * factory and the HistoryManager, and each of the last three is given this helper. Items are saved
 * to and loaded from an XML string that stores each item's type name and its own serialized data.
 * RenderImage draws the items over a copy of the background image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;
using AnnotationControls.AnnotationItems;
using AnnotationControls.Tools;

namespace AnnotationControls.Utils {
    public class AnnotationHelper {
        #region fields
        Image drawingImage;
        private ToolBox toolBox;
        private AnnotationItemFactory itemFactory;
        private DoubleBufferPanel drawingPanel;
        HistoryManager historyManager;
        internal List<AnnotationItem> AnnotationItemList = new List<AnnotationItem>();
        PositionManager positionManager;
        AnnotationItem selectedAnnotationItem = null;
        #endregion
        #region events
        public event EventHandler ItemChanged;
        public event EventHandler SelectedAnnotationItemChanged;
        #endregion

        #region properties

        internal ToolBox Toolbox {
            set {
                toolBox = value;
            }
            get { 
                return toolBox;
            }
        }
        internal AnnotationItemFactory ItemFactory {
            set {
                itemFactory = value;
            }
            get {
                return itemFactory;
            }
        }
        internal DoubleBufferPanel aPanel {
            set {
                drawingPanel = value;
            }
            get {
                return drawingPanel;
            }
        }
        internal HistoryManager HistoryManager {
            set {
                historyManager = value;
            }
            get {
                return historyManager;
            }
        }
        #endregion

        public AnnotationHelper(DoubleBufferPanel panel) {
            aPanel = panel;
            PositionManager = new PositionManager();
            Toolbox = new ToolBox(this);
            ItemFactory = new AnnotationItemFactory(this);
            HistoryManager = new HistoryManager(this);
        }

        public Image DrawingImage {
            get {
                return drawingImage;
            }
            set {
                drawingImage = value;
                // With no image, a 500 by 500 area is assumed for mapping points.
                if (drawingImage == null)
                    PositionManager.ImageSize = new Size(500, 500);
                else
                    PositionManager.ImageSize = drawingImage.Size;
            }
        }

        public PositionManager PositionManager {
            set {
                positionManager = value;
            }
            get {
                return positionManager;
            }
        }

        internal AnnotationItem SelectedAnnotationItem {
            get {
                return selectedAnnotationItem;
            }
            set {
                // The field is set before the toolbox is updated, so the ToolBox size setter sees
                // an item selected and keeps the tool's remembered size. Example: a pen remembered
                // at 3 selects an item of size 8; the toolbox shows 8 and the pen still remembers
                // 3.
                selectedAnnotationItem = value;
                if (value != null) {
                    Toolbox.SelectedColor = value.AnnotationColor;
                    Toolbox.SelectedSize = value.AnnotationSize;
                }
                // Raised for null too, when the selection is cleared.
                if (SelectedAnnotationItemChanged != null)
                    SelectedAnnotationItemChanged(this, EventArgs.Empty);
            }
        }
        internal void AddAnnotationItem(AnnotationItem item) {
            AnnotationItemList.Add(item);
        }
        internal void RemoveAnnotationItem(AnnotationItem item) {
            if (!AnnotationItemList.Remove(item)) return;
            // The field is cleared directly, so no SelectedAnnotationItemChanged event is raised
            // and the toolbox keeps its color and size.
            if (item == SelectedAnnotationItem)
                selectedAnnotationItem = null;
            // Removing an item of the list is recorded as a delete in history; a new text note,
            // not in the list yet, records none.
            HistoryItem historyItem = new HistoryItem();
            historyItem.Delete(item);
            HistoryManager.AddHistoryItem(historyItem);
        }
        public void InvalidateControl() {
            aPanel.Invalidate();
        }
        #region AnnotationIO
        #region saving
        /// <summary>
        /// Saves all annotation items to string
        /// </summary>
        public string SaveAnnotation() {
            // An empty list yields a document holding only an empty AnnotationItems element.
            string result = string.Empty;
            using (MemoryStream mStream = new MemoryStream()) {
                // The text is written as UTF-8 without a byte order mark, which StreamReader reads
                // back by default.
                using (XmlTextWriter xmlWriter = new XmlTextWriter(mStream, new System.Text.UTF8Encoding(false))) {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("AnnotationItems");
                    foreach (AnnotationItem item in AnnotationItemList) {
                        xmlWriter.WriteStartElement("AnnotationItem");
                        xmlWriter.WriteStartElement("Type");
                        xmlWriter.WriteValue(item.GetType().FullName);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("Data");
                        xmlWriter.WriteValue(item.SaveObject());
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    // Flushing and rewinding make the reader start at the first byte written.
                    xmlWriter.Flush();
                    mStream.Position = 0;
                    using (StreamReader streamReader = new StreamReader(mStream)) {
                        result = streamReader.ReadToEnd();
                    }
                }
            }
            return result;
        }
        #endregion
        #region loading
        /// <summary>
        /// Loads to in parameter saved annotation items
        /// </summary>
        public void LoadAnnotation(string s) {
            // The list is cleared first. A null string therefore leaves no items, and malformed
            // XML, which makes LoadXml throw, also leaves the list empty.
            AnnotationItemList.Clear();
            if (s != null) {
                System.Xml.XmlDocument xmldoc = new XmlDocument();
                // With no resolver, external references in the XML are not fetched.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(s);
                // Matches AnnotationItem elements at any depth under the root AnnotationItems
                // element.
                System.Xml.XmlNodeList itemList = xmldoc.SelectNodes("AnnotationItems//AnnotationItem");
                foreach (XmlNode item in itemList) {
                    // Each item must have Type and Data children; a missing one makes
                    // SelectSingleNode return null and this line throw.
                    string type = item.SelectSingleNode("Type").InnerText;
                    string data = item.SelectSingleNode("Data").InnerText;
                    // Type.GetType with only a full name finds types in the calling assembly or
                    // mscorlib. Unknown names and types not derived from AnnotationItem are
                    // skipped instead of raising an error.
                    Type itemType = Type.GetType(type, false);
                    if (itemType == null || !typeof(AnnotationItem).IsAssignableFrom(itemType))
                        continue;
                    // The type needs a public parameterless constructor; LoadObject then receives
                    // the Data text that SaveObject wrote.
                    AnnotationItem aItem = (AnnotationItem)Activator.CreateInstance(itemType);
                    aItem.LoadObject(data);
                    AnnotationItemList.Add(aItem);
                }
            }
        }
        #endregion
        /// <summary>
        /// Gets image, which contains all drawings
        /// </summary>
        public Image RenderImage() {
            // Assigning through the property also sets PositionManager.ImageSize to 800 by 600.
            if (DrawingImage == null)
                DrawingImage = new Bitmap(800, 600);
            // The drawing goes on a copy, so DrawingImage itself stays bare. Items are drawn in
            // list order, later ones on top.
            Image img = new Bitmap(DrawingImage);
            using (Graphics g = Graphics.FromImage(img)) {
                foreach (AnnotationItem item in AnnotationItemList) {
                    item.Render(g, this);
                }
            }
            return img;
        }
        #endregion
        /// <summary>
        /// Invokes item changed event
        /// </summary>
        public void InvokeItemChanged() {
            // TextTool calls this after adding a non-empty note.
            if (ItemChanged != null)
                ItemChanged(this, EventArgs.Empty);
        }
    }
}
