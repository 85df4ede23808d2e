using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.Controller.ExpertView.Graphic;
using Automation.Common;
using System.Drawing.Drawing2D;
using Automation.Core.Shared.Enums;
using AppResources;
using ExpertEditor;
using EditorX.Catalogs;

namespace EditorControls
{
    /// <summary>
    /// ExpertListBox is a class to represent the intellisense content box, 
    /// which shows and decides the replacement for user.
    /// </summary>
    partial class ExpertListBox : ListBox
    {
        #region ExpertListBox Variables

        /// <summary>
        /// Owners uses to know the Current Index of Position of Word
        /// </summary>
        private int index;

        /// <summary>
        /// Maximum number of rows the popup shows before scrolling; it also sets the preferred
        /// width as ItemHeight times 10.
        /// </summary>
        private const int maxVisibleRows = 10;

        /// <summary>
        /// The text typed by the user to select an item.
        /// </summary>
        private string replacement;

        /// <summary>
        /// Win32 message; wParam 0 stops redrawing and 1 resumes it.
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// contains the imagelist of Static List
        /// </summary>
        private ImageList imageList;

        /// <summary>
        /// The editor that owns the list
        /// </summary>
        internal ExpertEditorControl editor;

        /// <summary>
        /// The color of selected item startPoint
        /// </summary>
        private Color gradientStartColor;

        /// <summary>
        /// The color of selected item endPoint
        /// </summary>
        private Color gradientEndColor;

        #region List Box Item Construct and Count Number of Items

        /// <summary>
        /// Insert Item Properties
        /// </summary>
        private List<ListEntry> mylist;

        /// <summary>
        /// their comands
        /// </summary>
        public List<string> commands;

        /// <summary>
        /// New version with parameter definition
        /// </summary>
        public List<string> optionList;

        /// <summary>
        /// To Determine The Base Object Type
        /// </summary>
        private BaseObjectsTypes bindEntity;
#endregion

        #endregion

        #region ExpertListBox Events

        /// <summary>
        /// the index of selected item changed
        /// </summary>
        public event SelectionChangedHandler SelectionChanged;

        /// <summary>
        /// the double clicking on static listBox occrs
        /// </summary>
        public event ItemDoubleClickHandler ItemDoubleClicked;

        /// <summary>
        /// the entries of the list changed
        /// </summary>
        public event EntriesChangedHandler EntriesChanged;

        #endregion

        #region ExpertListBox Properties
        /// <summary>
        /// Owners uses to know the Current Index of Position of Word
        /// </summary>
        /// <returns></returns>
        public int InsertionIndex()
        {
            // Read by OnDrawItem; a negative value draws no insertion line.
            return index;
        }

        /// <summary>
        /// this is the setter of index
        /// </summary>
        /// <param name="i">new Index</param>
        public void setIndex(int i)
        {
            index = i;
        }

        /// <summary>
        /// getter of the bindEntity
        /// </summary>
        /// <returns>bindEntity property value</returns>
        public BaseObjectsTypes ObjectType()
        {
            return bindEntity;
        }

        /// <summary>
        /// setter of the bindEntity
        /// </summary>
        /// <param name="b">new bindEntity</param>
        public void setBindEntity(BaseObjectsTypes b)
        {
            bindEntity = b;
        }


        /// <summary>
        /// getter of the ImageList
        /// </summary>
        /// <returns>Returns the imaglist of the StaticList</returns>
        public ImageList ImageList()
        {
            return imageList;
        }

        /// <summary>
        /// setter of the ImageList
        /// </summary>
        /// <param name="i">the new image list of the StaticList</param>
        public void setImageList(ImageList i)
        {
            imageList = i;
        }

        /// <summary>
        /// getter of the replacement string
        /// </summary>
        /// <returns>the replacement string</returns>
        public string SearchText()
        {
            return replacement;
        }

        /// <summary>
        /// setter of the replacement string
        /// selects the item of the list that matches the typed text.
        /// </summary>
        /// <param name="replacement">The replacement string typed by the used</param>
        public void setReplacment(String replacement)
        {
            this.replacement = replacement;
            // Setting the text also reselects the matching item.
            checkStaticList(replacement);
        }


        /// <summary>
        /// This methods gets the size of the rectangle currently selected item.
        /// </summary>
        /// <returns>Size of selected item rectangle.</returns>
        public RectangleF SelectedItemBounds()
        {
            // Call only with an item selected (see HasSelection); GetItemRectangle rejects index
            // -1.
            Rectangle prop = GetItemRectangle(SelectedIndex);
            return new RectangleF(prop.X, prop.Y, prop.Width, prop.Height);
        }

        /// <summary>
        /// returns the current *hard* implemtation of ListEntry
        /// this class comprises both text and image.
        /// </summary>
        /// <returns>ListEntry hard implementation</returns>
        internal ListEntry SelectedEntry()
        {
            // The selection indexes Items, but the entry comes from mylist; the bounds check
            // returns null when mylist is shorter.
            if (SelectedIndex < 0)
                return null;
            if (SelectedIndex >= mylist.Count)
                return null;
            return mylist[SelectedIndex];
        }

        /// <summary>
        /// Checks if some item is selected
        /// </summary>
        /// <returns></returns>
        public bool HasSelection()
        {
            if (SelectedIndex < 0)
                return false;
            return true;
        }

        /// <summary>
        /// determines the listitem to gets its code or name.
        /// </summary>
        /// <param name="index">index of listitem</param>
        /// <returns>Full Name/Code of Item</returns>
        internal ListEntry EntryAt(int index)
        {
            if (index < 0)
                return null;
            return this.mylist[index];
        }
        #endregion

        /// <summary>
        /// Loads the word depending on the location of caret and its entity.
        /// </summary>
        public void LoadItems(string replacement)
        {
            if (ModuleLoader.ValidatePayload(28))
                return;


            if (ObjectType() == BaseObjectsTypes.Command)
            {
                string[] arr = { "MOV", "MOVP", "MOVL", "MOVC", "MOVS", "MODE", "EVENT" };
                loadByLearn(arr);
            }
            else if (ObjectType() == BaseObjectsTypes.Project)
            {
                CommandParser pbg = new CommandParser();

                // Suggestions depend on the command at the caret's command address.
                List<string> ts = pbg.getSuggestion(editor.GetExpertView().Task.Commands[editor.GetCaret().GetLine()]);

                if (commands == null)
                {
                    commands = new List<string>();
                }
                commands = ts;

                if (optionList == null)
                {
                    optionList = new List<string>();
                }
                optionList = pbg.Suggestion;

                if (ts != null)
                {
                    // index keeps the position "New Task" had, so OnDrawItem draws the dashed line
                    // where it was removed. Example: at position 3 the line is drawn under item 2.
                    index = ts.IndexOf("New Task");
                    ts.RemoveAt(index);
                    loadByValues(ts.ToArray());
                }
            }
            else if (ObjectType() == BaseObjectsTypes.CNCTypeDefinition)
            {
                Dictionary<string, string> a = editor.EditorContext.GetParameterEnums();
                if (a != null)
                {
                    // Adjusts the definitions before their values are copied into the list.
                    checkStaticList(editor.EditorContext.GetLastParameterName(), editor.GetCurrentParameterType().ToString(), ref a);
                    string[] arr = new string[a.Count];
                    a.Values.CopyTo(arr, 0);
                    // Values appear in the dictionary's enumeration order, not sorted.
                    loadByValues(arr);
                }
                else
                {
                    ClearItems();
                }
            }
            else
                loadByMVC(replacement);

        }

        /// <summary>
        /// Clears the ExpertListBox
        /// </summary>
        public void ClearItems()
        {
            mylist.Clear();
            Items.Clear();
            Refresh();
        }

        #region Helping Methods And Events

        /// <summary>
        /// Sets the height of each item of the list
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">MeasureItemEventArgs event args.</param>
        private void SetItemHeight(Object sender, MeasureItemEventArgs e)
        {
            // Fixed 16 px rows; the selection gradient in OnDrawItem spans the same height.
            e.ItemHeight = 16;
        }

        /// <summary>
        /// Clears the entries and disposes the control.
        /// </summary>
        public void DisposeEntries()
        {
            if (mylist != null)
            {
                mylist.Clear();
            }

            // After this the control is disposed and cannot be shown again.
            base.Dispose();
        }

        /// <summary>
        /// Calculates The Size Of The User Control
        /// </summary>
        /// <returns></returns>
        public Size CalculateDropSize()
        {
            // Example: ItemHeight 16 and 25 items give height 160 and preferred width 160; one
            // extra row makes the returned height 176.
            int suggestedHt = ItemHeight * Math.Min(maxVisibleRows, Items.Count);
            int suggestedWidth = ItemHeight * maxVisibleRows;
            suggestedWidth = getMaxItemWidth(suggestedWidth, suggestedHt);
            return new Size(suggestedWidth, suggestedHt + ItemHeight);
        }

        /// <summary>
        /// This Method Helps To Get Max Width For Word And ScrollBar
        /// </summary>
        /// <param name="prefWidth">Item Text Length</param>
        /// <param name="totalHgt">Total List Hright</param>
        /// <returns></returns>
        public int getMaxItemWidth(int prefWidth, int totalHgt)
        {
            // The width never drops below prefWidth; it grows to the widest measured entry text.
            float measureWidth = prefWidth;
            try
            {
                using (Graphics g = this.CreateGraphics())
                {
                    /*To Know the current maximum Item Width*/
                    for (int i = 0; i < mylist.Count; i++)
                    {
                        float currentLen = g.MeasureString(mylist[i].getShelledCode().ToString(), this.Font).Width;
                        if (currentLen > measureWidth)
                            measureWidth = currentLen;
                    }

                    /* To Know the Total Sum Of Items and their Heights..*/
                    float totalHt = ItemHeight * mylist.Count;
                    // Entries taller than the list need a vertical scrollbar, so 16 px are added
                    // for it.
                    if (totalHt > totalHgt)
                        measureWidth += 16;
                }
            }
            catch (Exception ex)
            {
                // On failure the width measured so far, at least prefWidth, is still used.
                Log.Write(Log.Modules.UI, Log.LogTypes.Error, "getMaxItemWidth", string.Empty, ex);
            }
            // imageList must be set, since this line is outside the try. Example: widest text 200,
            // scrollbar 16 and icon 16 give 200+16+16+20 = 252.
            return (int)measureWidth + imageList.ImageSize.Width + 20;// To Display The Icon
        }

        /// <summary>
        /// This method calculates the code of currently selected item in listbox.
        /// </summary>
        /// <returns></returns>
        public string SelectedEntryText()
        {

            //To Get The Code In Case Of Item Is Selected From List
            if (SelectedEntry() != null)
            {
                return SelectedEntry().getCode();
            }
            // Empty string when nothing is selected or the selection lies past mylist.
            return "";
        }

        /// <summary>
        /// Calculates the location of intellisense listbox according to the location of caret
        /// </summary>
        public void PositionPopup()
        {
            if (ModuleLoader.ValidatePayload(36)) return;

            try
            {
                // The finally resumes layout also on the early return when no editor is set.
                this.SuspendLayout();
                if (editor == null)
                    return;

                //Gets The Size Of List
                Size prefSize = CalculateDropSize();

                // The bounds start at 0,0, so the popup location is computed relative to the
                // editor.
                Rectangle prefBound = new Rectangle(0, 0, editor.Width, editor.Height);

                WordLocation pos = editor.GetCaret().GetCurrentLocation();
                int xCoordinate = editor.GetEditorView().GetColumnX(pos.Y, pos.X);

                int difference = editor.GetTextRenderer().IsRulerVisible() ?
                        editor.GetEditorView().GetLineHeight() : 0;

                Point touchingPoint = new Point(editor.GetEditorView().GetTextRegion().Left + xCoordinate,
                    editor.GetEditorView().GetTextRegion().Top + editor.Context.GetVisibleRow(pos.Y) * editor.GetEditorView().GetLineHeight() - editor.GetEditorView().GetEditor().GetScrollPosition().Y + editor.GetEditorView().GetLineHeight() + difference);

                Rectangle prefLocation = new Rectangle(touchingPoint, prefSize);

                if (!prefBound.Contains(prefLocation))
                {
                    if (prefLocation.Right > prefBound.Right)
                    {

                        prefLocation.X = prefBound.Right - prefLocation.Width;
                    }

                    // Checked after the right edge, so the left edge stays visible when the popup
                    // is wider than the editor.
                    if (prefLocation.Left < prefBound.Left)
                    {

                        prefLocation.X = prefBound.Left;
                    }

                    if (prefLocation.Top < prefBound.Top)
                    {

                        prefLocation.Y = prefBound.Top;
                    }

                    if (prefLocation.Bottom > prefBound.Bottom)
                    {
                        // Flips the popup above the caret line by its own height plus one line.
                        // Example: Y 300, height 176 and line height 14 move it to Y 110.
                        prefLocation.Y -= prefLocation.Height + editor.GetEditorView().GetLineHeight();

                        // If it still does not fit, it is pinned to the editor's bottom edge.
                        if (prefLocation.Bottom > prefBound.Bottom)
                        {
                            prefLocation.Y = prefBound.Bottom - prefLocation.Height;
                        }
                    }
                }
                else
                {
                    //If item not be visibled properly.
                    if (prefLocation.X + prefLocation.Width > prefBound.Width - prefBound.Left)
                    {
                        prefLocation.X = prefBound.Width - prefLocation.Width;
                    }

                    if (prefLocation.Y + prefLocation.Height > prefBound.Height - prefBound.Top)
                    {
                        prefLocation.Y = prefBound.Height - prefLocation.Height;
                    }

                }

                this.Bounds = prefLocation;
                this.Top = prefLocation.Top;
                this.Left = prefLocation.Left;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// This method helps to check for list box items near to this method.
        /// </summary>
        /// <returns></returns>
        public bool HasItems()
        {
            if (Items.Count > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Changing the Selection Index
        /// </summary>
        public void SelectNext()
        {
            // Stops at the last item. With no selection it moves to the first item, and nothing
            // happens on an empty list.
            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex += 1;
            }
        }

        public void SelectPrevious()
        {
            if (SelectedIndex != 0)
            {
                SelectedIndex -= 1;
            }
        }

        #endregion

        #region Control Events delegate To Outside

        /// <summary>
        /// Occurs on Mouse Clicking On Control
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            //Transfer Focus
            if (editor != null)
            {
                // Focus goes back to the editor so typing continues there after a click.
                editor.Focus();
            }
        }

        /// <summary>
        /// Resetting the sizes of intellisense on visible changed
        /// </summary>
        /// <param name="value"></param>
        protected override void SetVisibleCore(bool value)
        {
            //Set the Better Location
            PositionPopup();

            base.SetVisibleCore(value);


        }

        /// <summary>
        /// Method invokes when The Selection Index Changes
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// On double clicking invokes this method
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (ItemDoubleClicked != null)
            {
                // Handlers receive a new EventArgs, not the original click args.
                ItemDoubleClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs if visibility changed
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
        #endregion

        #region Redraw Windows Message

        /// <summary>
        /// Stops the control from redrawing itself.
        /// </summary>
        /// <param name="windowControl">Control that stops redrawing</param>
        public static void DisableRedraw(Control windowControl)
        {
            // Reading Handle creates the window if needed. DefWndProc passes the message to the
            // default window procedure, not through the control's WndProc. Every call needs a
            // matching EnableRedraw or the control stays unpainted.
            Message message = Message.Create(windowControl.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            NativeWindow.FromHandle(windowControl.Handle).DefWndProc(ref message);
        }

        /// <summary>
        /// Lets the control redraw itself again and repaints it.
        /// </summary>
        /// <param name="windowControl">Control that resumes redrawing</param>
        public static void EnableRedraw(Control windowControl)
        {
            Message message = Message.Create(windowControl.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            NativeWindow.FromHandle(windowControl.Handle).DefWndProc(ref message);

            // Changes made while redraw was off were not painted, so the whole control is
            // invalidated.
            windowControl.Invalidate();
        }
        #endregion

        /// <summary>
        /// This method do the painting for the listBox
        /// Making item selection color fill
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (ModuleLoader.ValidatePayload(40)) return;

            // Background and focus rectangle come first so the selection fill and the text are
            // painted over them.
            e.DrawBackground();//Making It Just Get To Back

            e.DrawFocusRectangle();

            GListBoxItem item;
            //return rectangle of each text
            Rectangle currentRectangle = e.Bounds;

            // imageList is read outside the try, so it has to be set before any item is drawn.
            Size iconSize = imageList.ImageSize;

            /*No Images Load/Exception To OverCome*/
            try
            {
                // A non-GListBoxItem entry or e.Index -1 (empty list) throws here, and the catch
                // draws plain text instead.
                item = (GListBoxItem)Items[e.Index];

                // Reference comparison: SelectedItem is the same object that is held in Items.
                if (SelectedItem == item)
                {
                    /*Instead Of Making Two Colors I Design To Make Consitent Paining*/
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, 16), gradientStartColor, gradientEndColor))
                        e.Graphics.FillRectangle(brush, e.Bounds);

                    /*Same Drawing From OutSide Better To Know About Specific Set Of Drawing*/
                    e.Graphics.DrawRectangle(Pens.LightGray, e.Bounds);
                }
                else
                {
                    e.Graphics.DrawRectangle(Pens.White, e.Bounds);
                }

                /*Condition To Draw Background Of Icon, This Method Load It*/
                if (item.ImageIndex != -1)
                {
                    // Text is shifted right by the icon width so it does not overlap the icon.
                    imageList.Draw(e.Graphics, currentRectangle.Left, currentRectangle.Top, item.ImageIndex);

                    e.Graphics.DrawString(item.Text, e.Font, Brushes.Black,
                        currentRectangle.Left + iconSize.Width, currentRectangle.Top);
                }
                else
                {
                    e.Graphics.DrawString(item.Text, e.Font, Brushes.Black, currentRectangle.Left, currentRectangle.Top);
                }

            }
            catch (Exception ex)
            {
                if (e.Index != -1)
                {
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), currentRectangle.Left, currentRectangle.Top);
                }
                else
                {
                    e.Graphics.DrawString(this.Text, e.Font, new SolidBrush(e.ForeColor), currentRectangle.Left, currentRectangle.Top);
                }

            }

            if (InsertionIndex() >= 0)
            {
                // The line goes under the row before InsertionIndex, 2 px past the row height,
                // marking the insertion gap. Example: InsertionIndex 3 draws it under row 2.
                if (InsertionIndex().Equals(e.Index + 1))
                {
                    using (Pen dashPen = new Pen(Color.Black, 1))
                    {
                        dashPen.DashStyle = DashStyle.Dash;
                        e.Graphics.DrawLine(dashPen, currentRectangle.X, currentRectangle.Y + ItemHeight + 2, currentRectangle.Width, currentRectangle.Y + ItemHeight + 2);
                    }
                }
            }
            // Raises DrawItem for outside handlers after the custom painting.
            base.OnDrawItem(e);
        }

        /// <summary>
        /// Move The List Box Handler To Current TextBox
        /// On Key Pressed Selects Suitable Item In List
        /// </summary>
        /// <param name="currentWord">current typing key press</param>
        private void checkStaticList(string currentWord)
        {
            if (!ModuleLoader.ValidatePayload(44))
            {
                /* If The Text Clears */
                if (currentWord.Trim().Length.Equals(0))
                {
                    // Blank or whitespace-only text clears the selection instead of matching every
                    // item.
                    this.SelectedIndex = -1;//no items are selected
                    return;
                }

                //holds the obtained index
                int gotIndex = -1;

                int foundWord = 0;

                // Walking from the last item to the first leaves gotIndex at the lowest index
                // whose text starts with the typed word, compared without case.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    if (Items[i].ToString().ToLower().StartsWith(currentWord.ToLower()))
                    {
                        gotIndex = i;
                        // foundWord is reset at every prefix match, so it ends as 1 only when that
                        // lowest match equals the word exactly. Example: with items "mov" and
                        // "movc", typing "MOVC" selects index 1 with foundWord 1, and typing "mo"
                        // selects index 0 with foundWord 0.
                        foundWord = 0;
                    }

                    if (Items[i].ToString().ToLower().Equals(currentWord.ToLower()))
                    {
                        foundWord = 1;
                    }
                }
                if (gotIndex >= 0)
                {
                    if (foundWord.Equals(1))
                    {
                        // An exact match is also scrolled to the top row; a prefix match is only
                        // selected.
                        TopIndex = gotIndex;
                    }

                    this.SelectedIndex = gotIndex;
                }
            }

        }


        /// <summary>
        /// Checks whether the word is in the number state
        /// </summary>
        /// <param name="currentWord">the word to check</param>
        /// <returns>true if its second character is @</returns>
        private bool isNumberState(string currentWord)
        {
            if (currentWord.Substring(1, 1) == "@")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is one of the methods that make an intellisense, 
        /// it let the inner classes of the editor parser to create intellisense words.
        /// </summary>
        /// <param name="arr">string array includes all the words of filtered suggested items</param>
        private void loadByLearn(string[] arr)
        {
            if (!ModuleLoader.ValidatePayload(48))
            {
                //add all words from the base parser to the intellisense of static list
                List<ListEntry> temp = new List<ListEntry>();
                if (arr != null)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        // Trim removes surrounding <> characters; words without them are kept whole
                        temp.Add(new ListEntry(arr[i].Trim('<', '>'), 32));
                    }
                }

                mylist = temp;

                foreach (ListEntry r in mylist)
                {
                    Items.Add(new GListBoxItem(r.getShelledCode(), r.getImageIndex()));
                }
            }
        }

        /// <summary>
        /// Loads the given words as they are into the intellisense list.
        /// </summary>
        /// <param name="arr">string array includes all the words of filtered suggested items</param>
        private void loadByValues(string[] arr)
        {
            if (ModuleLoader.ValidatePayload(52))
                return;

            List<ListEntry> temp = new List<ListEntry>();
            if (arr != null)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    temp.Add(new ListEntry(arr[i], 56));
                }
            }

            mylist = temp;

            foreach (ListEntry r in mylist)
            {
                Items.Add(new GListBoxItem(r.getShelledCode(), r.getImageIndex()));
            }
        }

        /// <summary>
        /// This is one of the methods that make an intellisense, 
        /// it lets the item catalog create the intellisense words.
        /// </summary>
        /// <param name="replacement">the text typed by the user</param>
        private void loadByMVC(string replacement)
        {
            ItemCatalog.LoadCurrentParameters(ObjectType(), replacement);
            // mylist refers to the catalog's own list, so the sort below also reorders
            // ItemCatalog.CurrentParameters.
            mylist = ItemCatalog.CurrentParameters;

            //Using c# inbuilt function to order list
            mylist.Sort(delegate(ListEntry item1, ListEntry item2)
            {
                return item1.getShelledCode().CompareTo(item2.getShelledCode());
            });

            // Items are added in mylist order, so a ListBox index also indexes mylist;
            // SelectedEntry and EntryAt rely on this.
            foreach (ListEntry item in mylist)
            {
                Items.Add(new GListBoxItem(item.getShelledCode(), item.getImageIndex()));
            }
        }


        /// <summary>
        /// <Constant Code="String" />
        /// <Constant Code="Autostart" />
        /// 
        /// only gets the element 
        /// </summary>
        /// <param name="defName"></param>
        /// <param name="defType"></param>
        /// <param name="preClean"></param>
        private void checkStaticList(string defName, string defType, ref Dictionary<string, string> preClean)
        {
            // preClean is changed in place, so the dictionary returned by getConstDefinition gains
            // or loses these entries.
            if (defName.ToLower().Equals("name") && defType.ToLower().Equals("string"))
            {
                if (!preClean.ContainsKey("autoname"))
                {
                    preClean.Add("autoname", "Autoname");
                }
            }
            else
                if (defName.ToLower().Equals("autoname".ToLower()) && defType.ToLower().Equals("Autoname".ToLower()))
                {
                    preClean.Remove("NAME");
                }
        }
    }
}

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
    /// <summary>
    /// Main Functionality Of Adding Image To List Box
    /// Horizonatal TextBox Items
    /// </summary>
    public class GListBoxItem
    {
        private string text;

        private Int32 imageIndex;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        public GListBoxItem(string text, Int32 index)
        {
            this.text = text;
            // ImageIndex -1 means no icon; OnDrawItem then draws the text from the left edge.
            this.imageIndex = index;
        }

        public GListBoxItem(string text)
            : this(text, -1)
        {

        }

        public GListBoxItem()
            : this("")
        {

        }
        public override string ToString()
        {
            // checkStaticList matches against this text, and the fallback drawing in OnDrawItem
            // shows it.
            return text;
        }
    }
}
