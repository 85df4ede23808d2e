/*
 * Shows the task's local avatars in a list view with 48x48 thumbnails and lets the user add image
 * files and delete avatars through a context menu. RefreshAvatar rebuilds the items on the UI
 * thread, then starts a background thread that decodes each image and posts its thumbnail back
 * with BeginInvoke. A volatile flag stops that thread between avatars, and each refresh waits for
 * the previous thread before clearing. Adding or deleting changes the repository, refreshes the
 * list and only then raises OnRepositoryChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Automation.Core.TaskModel;
using Automation.Core.TaskModel.CommandModel;

namespace TELLAVEL.EditorX.Controller.AvatarRepository
{
    /// <summary>
    /// The task's local repository of avatars (named images): shows them as thumbnails, which
    /// are made on a worker thread, and lets the user add images and remove avatars.
    /// </summary>
    public class UsrCntAvatarRepositoryControl : UserControl
    {
        public delegate void AvatarRepositoryDel(int index);
        public delegate void CommandAddedDel(ICommand command);
        public delegate void RepositoryChanged();

        public event AvatarRepositoryDel OnAvatarViewChange;
        public event CommandAddedDel OnCommandAdded;
        public event RepositoryChanged OnRepositoryChanged;

        private readonly ListView list = new ListView();
        private readonly ImageList images = new ImageList();
        private Thread loader;
        /// <summary>
        /// Set on the UI thread and read by the worker before each avatar; volatile so the worker
        /// sees the change without locking.
        /// </summary>
        private volatile bool stopLoading;

        public UsrCntAvatarRepositoryControl(ITask task)
        {
            MyTask = task;
            ManagerHeader header = new ManagerHeader("Avatar Repository", "Variable Manager", "Error Manager");
            // Passes the view index chosen in the header on to OnAvatarViewChange listeners;
            // nothing happens when none are attached.
            header.ViewSelected += delegate(int index) { if (OnAvatarViewChange != null) OnAvatarViewChange(index); };
            // LoadThumbnails scales every decoded image to this size, so a 200x100 image is
            // stretched to 48x48.
            images.ImageSize = new Size(48, 48);
            images.ColorDepth = ColorDepth.Depth32Bit;
            list.Dock = DockStyle.Fill;
            list.LargeImageList = images;
            list.HideSelection = false;
            list.MultiSelect = false;
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Add", null, delegate { AddAvatarFromFile(); });
            menu.Items.Add("Delete", null, delegate { DeleteAvatar(); });
            list.ContextMenuStrip = menu;
            Width = 240;
            Controls.Add(list);
            Controls.Add(header);
        }

        public ITask MyTask { get; set; }

        public bool IsAvatarLoading
        {
            // Reads the field once, so the null test and IsAlive look at the same thread even if a
            // refresh replaces it meanwhile.
            get { Thread thread = loader; return thread != null && thread.IsAlive; }
        }

        /// <summary>The selected avatar's position in the list; -1 when none is selected.</summary>
        public int AvatarRepositoryIndex
        {
            get { return list.SelectedIndices.Count > 0 ? list.SelectedIndices[0] : -1; }
            set
            {
                list.SelectedIndices.Clear();
                // An index outside the items, such as -1, leaves nothing selected.
                if (value >= 0 && value < list.Items.Count)
                    list.Items[value].Selected = true;
            }
        }

        public void StopAvatarLoading()
        {
            // Only asks the worker to stop: it returns before its next avatar, and nothing here
            // waits for it.
            stopLoading = true;
        }

        /// <summary>Lists the task's avatars again; their thumbnails follow from the worker thread.</summary>
        public void RefreshAvatar()
        {
            StopAvatarLoading();
            // Waiting for the old thread ends its posting of thumbnails before the items and
            // images are cleared.
            if (loader != null)
                loader.Join();
            // The selection is kept by position, so after a deletion above it the same index can
            // point at another avatar.
            int selected = AvatarRepositoryIndex;
            list.Items.Clear();
            images.Images.Clear();
            if (MyTask == null || MyTask.LocalAvatar == null)
                return;
            // The worker walks this copy of the pairs, so later additions or removals in the
            // repository do not change what it enumerates.
            List<KeyValuePair<string, byte[]>> avatars = new List<KeyValuePair<string, byte[]>>(MyTask.LocalAvatar.Avatars);
            foreach (KeyValuePair<string, byte[]> avatar in avatars)
                list.Items.Add(avatar.Key, avatar.Key, -1);
            AvatarRepositoryIndex = selected;
            // BeginInvoke needs a window handle, so without one the items stay without thumbnails
            // until a later refresh.
            if (!IsHandleCreated || avatars.Count == 0)
                return;
            stopLoading = false;
            loader = new Thread(delegate() { LoadThumbnails(avatars); });
            loader.IsBackground = true;
            loader.Start();
        }

        private void LoadThumbnails(List<KeyValuePair<string, byte[]>> avatars)
        {
            foreach (KeyValuePair<string, byte[]> avatar in avatars)
            {
                if (stopLoading)
                    return;
                Image thumbnail;
                try
                {
                    // Bytes that are not an image make FromStream throw ArgumentException; that
                    // avatar is skipped and keeps its blank item.
                    using (MemoryStream stream = new MemoryStream(avatar.Value))
                    using (Image image = Image.FromStream(stream))
                        thumbnail = new Bitmap(image, images.ImageSize);
                }
                catch (ArgumentException)
                {
                    continue;
                }
                string key = avatar.Key;
                try
                {
                    BeginInvoke(new MethodInvoker(delegate()
                    {
                        images.Images.Add(key, thumbnail);
                        // The item can be gone by the time the posted call runs, so the key is
                        // checked first.
                        if (list.Items.ContainsKey(key))
                            list.Items[key].ImageKey = key;
                    }));
                }
                catch (InvalidOperationException)
                {
                    // The control was closed while loading.
                    return;
                }
            }
        }

        private void AddAvatarFromFile()
        {
            if (MyTask == null)
                return;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Images|*.png;*.bmp;*.jpg;*.gif";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                // Picking face.png stores the avatar under the name face.
                string name = Path.GetFileNameWithoutExtension(dialog.FileName);
                if (MyTask.LocalAvatar.Avatars.ContainsKey(name))
                {
                    MessageBox.Show(string.Format(ControllerConstants.MsgARAddTo_Failed, "local"));
                    return;
                }
                // The file's bytes are stored unchecked, so a file that is not an image is listed
                // without a thumbnail.
                MyTask.LocalAvatar.Avatars.Add(name, File.ReadAllBytes(dialog.FileName));
                MessageBox.Show(string.Format(ControllerConstants.MsgARAddTo_Success, "local"));
            }
            // Reached only after an avatar was added; a cancelled dialog or a duplicate name
            // returns earlier.
            Changed();
        }

        private void DeleteAvatar()
        {
            if (MyTask == null || list.SelectedItems.Count == 0)
                return;
            MyTask.LocalAvatar.Avatars.Remove(list.SelectedItems[0].Name);
            Changed();
        }

        private void Changed()
        {
            // The list is rebuilt before listeners are told, so a handler that reads the items or
            // AvatarRepositoryIndex sees the new state.
            RefreshAvatar();
            if (OnRepositoryChanged != null)
                OnRepositoryChanged();
        }
    }
}
