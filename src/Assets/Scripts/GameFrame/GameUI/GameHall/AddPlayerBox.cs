/*
 * Runs the add-player dialog. The player picks one of ten built-in icons or a photo from the album
 * or camera, types a name, and presses OK. The entry is then checked, saved to the player library
 * and, when asked for, also handed to SelectPlayerPanel. InitComponent must run before Show, since
 * Show selects the first icon from the list InitComponent builds. curSelect and b_isSystem
 * together track where the preview image came from, and saveInfo reads them to decide whether to
 * write a jpg or store a built-in icon path.
 */
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.InfoManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class AddPlayerBox : UIBasePanel
    {
        private GameObject m_ok;

        private GameObject m_cancel;

        private GameObject m_objAlbumBtn;

        private GameObject m_objCameraBtn;

        private InputField m_Input;

        private RawImage m_icon;

        /// <summary>
        /// Set by Show; when true, a saved player is also passed to SelectPlayerPanel.AddPlayer
        /// before the library save.
        /// </summary>
        private bool b_isFromSelectPlayerPanel = false;

        private List<AddPlayerBoxSystemIconItem> systemIcon = new List<AddPlayerBoxSystemIconItem>();

        private AddPlayerBoxSystemIconItem curSelect;

        /// <summary>
        /// True while the preview shows a built-in icon; onGetPhoto clears it, and selectIcon and
        /// resetUI set it.
        /// </summary>
        private bool b_isSystem;

        public AddPlayerBox()
        {
        }

        public override void InitComponent()
        {
            base.InitComponent();
            this.m_ok = this.m_Transform.Find("root/ButtonRoot/ok").gameObject;
            this.m_cancel = this.m_Transform.Find("root/ButtonRoot/cancel").gameObject;
            this.m_objAlbumBtn = this.m_Transform.Find("root/ButtonRoot/album").gameObject;
            this.m_objCameraBtn = this.m_Transform.Find("root/ButtonRoot/camera").gameObject;
            this.m_Input = this.m_Transform.Find("root/ButtonRoot/InputField").GetComponent<InputField>();
            this.m_icon = this.m_Transform.Find("root/iconroot/PlayerIcon").GetComponent<RawImage>();
            // Expects exactly ten children named systemIcon0 to systemIcon9; a missing one makes
            // Find return null and the .gameObject call throw. The child's name is passed to Init,
            // so systemIcon3 gets the path GameUI/RoleCard/systemIcon3.
            for (int i = 0; i < 10; i++)
            {
                GameObject item = this.m_Transform.Find("root/Scroll View (1)/Viewport/Content/systemIcon" + i).gameObject;
                AddPlayerBoxSystemIconItem component = item.AddComponent<AddPlayerBoxSystemIconItem>();
                component.Instantiation(this);
                component.Init(item.name);
                this.systemIcon.Add(component);
                UIEventTriggerListener.Get(item).OnClick = this.selectIcon;
            }
        }

        private void selectIcon(GameObject obj)
        {
            AddPlayerBoxSystemIconItem component = obj.GetComponent<AddPlayerBoxSystemIconItem>();
            // Clicking the icon that is already selected does nothing, unless a photo has replaced
            // the preview; then the same icon is applied again to bring its image back.
            if (component == this.curSelect && this.b_isSystem)
            {
                return;
            }
            this.b_isSystem = true;
            if (this.curSelect)
            {
                this.curSelect.Select(false);
            }
            this.curSelect = component;
            this.curSelect.Select(true);
            this.m_icon.texture = component.Icon.texture;
        }

        public void Show(bool isselect)
        {
            this.b_isFromSelectPlayerPanel = isselect;
            // resetUI clears curSelect first, so the early return in selectIcon cannot fire, and
            // icon 0's image replaces any photo left from an earlier visit.
            this.resetUI();
            selectIcon(systemIcon[0].gameObject);
        }


        public override void InitEvent()
        {
            base.InitEvent();
            UIEventTriggerListener.Get(this.m_ok).OnClick = this.ok;
            UIEventTriggerListener.Get(this.m_cancel).OnClick = this.cancel;
            UIEventTriggerListener.Get(this.m_objAlbumBtn).OnClick = this.openAlbum;
            UIEventTriggerListener.Get(this.m_objCameraBtn).OnClick = this.openCamera;
            // Assigned with = rather than +=, so this handler replaces whatever was set on
            // OnGetPhoto before.
            NativeHelp.OnGetPhoto = this.onGetPhoto;
        }

        private void cancel(GameObject obj)
        {
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void resetUI()
        {
            if (curSelect != null)
            {
                curSelect.Select(false);
            }
            this.curSelect = null;
            this.b_isSystem = true;
            this.m_Input.text = string.Empty;
        }

        private void ok(GameObject obj)
        {
            this.saveInfo();
        }

        private void saveInfo()
        {
            // Checks run in this order: image, then a non-empty name, then a name not already in
            // the library; the first failure shows a message and nothing is saved.
            if (this.m_icon.texture == null)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show("请上传头像！", false);
                return;
            }
            if (string.IsNullOrEmpty(this.m_Input.text))
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show("请输入玩家姓名！", true);
                return;
            }
            // The match is an exact, case-sensitive string compare: with Tom in the library, Tom
            // is refused but tom or " Tom" are accepted.
            if (TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes.PlayerLibraryInfos.Find(x => x.Name == this.m_Input.text) != null)
            {
                TSingleton<UIPanelManager>.Instance.ShowPanel<MessagePanel>(false, false).Show("此玩家已在玩家库中，请重新输入姓名！", true);
                return;
            }
            string photo = string.Empty;
            if (!this.b_isSystem)
            {
                // Custom photos are written under persistentDataPath and named after the player,
                // for example a player named Tom is saved as persistentDataPath/Tom.jpg; a path
                // separator in the name becomes '_', so the file stays in that folder.
                photo = Application.persistentDataPath + "/" + this.m_Input.text.Replace('/', '_').Replace('\\', '_') + ".jpg";
                Texture2D texture = this.m_icon.texture as Texture2D;
                TSingleton<TextrueManager>.Instance.SavePlayerIcon(photo, texture);
            }
            else if (curSelect != null)
            {
                photo = curSelect.IconPath;
            }
            PlayerLibraryInfo item = new PlayerLibraryInfo();
            item.Name = this.m_Input.text;
            item.Photo = photo;
            if (this.b_isFromSelectPlayerPanel)
            {
                TSingleton<UIPanelManager>.Instance.GetPanel<SelectPlayerPanel>().AddPlayer(item);
            }
            // The entry is added to the in-memory list before SaveInfo persists it, and only then
            // is the dialog hidden.
            TSingleton<PlayerLibraryInfoManager>.Instance.PlayerLibraryRes.PlayerLibraryInfos.Add(item);
            TSingleton<PlayerLibraryInfoManager>.Instance.SaveInfo();
            TSingleton<UIPanelManager>.Instance.HidePanel();
        }

        private void openAlbum(GameObject obj)
        {
            NativeHelp.OpenAlbum();
        }

        private void openCamera(GameObject obj)
        {
            NativeHelp.OpenCamera();
        }

        private void onGetPhoto(string path)
        {
            this.b_isSystem = false;
            byte[] file = FileTool.ReadFile(path);
            // When FileTool.ReadFile returns null, the current preview texture is left as it was.
            if (file == null)
            {
                return;
            }
            // The 200 by 300 size is only a starting size; LoadImage resizes the texture to the
            // decoded image's own dimensions.
            Texture2D texture = new Texture2D(200,300, TextureFormat.RGB24, false);
            texture.LoadImage(file);
            m_icon.texture = texture;
            m_icon.gameObject.CustomSetActive(true);
        }

        private Texture2D getTexture2DbyString(string base64)  //将BASE64转换为Texture2D   
        {
            Texture2D texture = new Texture2D(200, 300, TextureFormat.ARGB32, false);
            try
            {
                // Bad base64 throws a FormatException, which is logged; the caller then gets the
                // blank 200 by 300 texture, never null.
                byte[] bytes = Convert.FromBase64String(base64);
                texture.LoadImage(bytes);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            return texture;
        }
    }
}
