/*
 * Tab base class whose two tab pictures change while the pointer is over a caption. The primary
 * image (TabInnerImage, suffix _2D) and the secondary image (TabOutterImage, suffix _3D) are each
 * built as folder, then BaseImageName, then suffix, then .png. Subclasses assign BaseImagePath and
 * BaseImageName and then call SetDefaultImages. The mouse-enter command switches both pictures to
 * the variants named by the hovered UiGroupCaption, and the mouse-leave command restores the
 * defaults. The folder is rewritten on every call from GLOBAL_STATE, so the images follow the
 * frame host type and steel tool state at that moment.
 */
using System.Windows;
using System.Windows.Input;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Wpf.Extensions.Base;
using UiGroupCaption = EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View.UiGroupCaption;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class MouseMoveChangeImageTabBase : TreeViewTabProviderBase
    {
        /// <summary>
        /// Public fields read on every image update; both start empty, so they must be set before
        /// SetDefaultImages.
        /// </summary>
        public string BaseImagePath = "";
        public string BaseImageName = "";
        
        public void SetDefaultImages()
        {
            SetSecondaryImage("");
            SetPrimaryImage("");
        }

        /// <summary>
        /// An empty or whitespace parameter gives the default file. For example, base name X
        /// becomes X_3D.png, while parameter B gives X_3D_B.png.
        /// </summary>
        private void SetSecondaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D_" + parameter + ".png";
            }
            else
            {
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D.png";
            }
        }

        /// <summary>
        /// Only the root folder prefix is replaced, so the subfolder part of BaseImagePath is kept.
        /// For example, for non-wall framing with a steel tool, ...Resources\Images\Tabs\L\ becomes
        /// ...Resources\ImagesFloorMetal\Tabs\L\. For wall framing without a steel tool the path is
        /// returned unchanged, and if the expected root is absent, Replace changes nothing.
        /// </summary>
        private string GetBaseImagePath()
        {
            // Localize images for tools with metal substructure
            var imagePathBase =
                $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images";

            // A path containing NonSheathingParts anywhere uses that folder's own Images root and
            // its own floor and metal variants.
            if (BaseImagePath.Contains("NonSheathingParts"))
            {
                imagePathBase =
                    @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\Images";

                if (GLOBAL_STATE.FRAME_HOST_TYPE != Classes.DataClasses.FrameHostType.WallFrame)
                {
                    return GLOBAL_STATE.IsSteelTool()
                        ? BaseImagePath.Replace(imagePathBase,
                            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorMetal")
                        : BaseImagePath.Replace(imagePathBase,
                            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorWood");
                }
                else
                {
                    return GLOBAL_STATE.IsSteelTool()
                        ? BaseImagePath.Replace(imagePathBase,
                            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesM")
                        : BaseImagePath;
                }
            }
            else
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != Classes.DataClasses.FrameHostType.WallFrame)
                {
                    return GLOBAL_STATE.IsSteelTool()
                        ? BaseImagePath.Replace(imagePathBase,
                            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesFloorMetal")
                        : BaseImagePath.Replace(imagePathBase,
                            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesFloorWood");
                }
                else
                {
                    return GLOBAL_STATE.IsSteelTool()
                        ? BaseImagePath.Replace(imagePathBase,
                            $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesM")
                        : BaseImagePath;
                }
            }
        }

        private void SetPrimaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D_" + parameter + ".png";
            }
            else
            {
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D.png";
            }
        }

        /// <summary>
        /// Created on first read and reused after that; the setter allows replacing it. XmlIgnore
        /// keeps the command out of XML serialization.
        /// </summary>
        private ICommand _mouseEnterCommand;
        [XmlIgnore]
        public ICommand MouseEnterCommand
        {
            get => _mouseEnterCommand ?? (_mouseEnterCommand = new RelayCommandWithRS(MouseEnter));
            set => _mouseEnterCommand = value;
        }

        private ICommand _mouseLeaveCommand;
        [XmlIgnore]
        public ICommand MouseLeaveCommand
        {
            get => _mouseLeaveCommand ?? (_mouseLeaveCommand = new RelayCommandWithRS(MouseLeave));
            set => _mouseLeaveCommand = value;
        }

        /// <summary>
        /// Only a UiGroupCaption parameter changes the images. Each picture falls back to its
        /// default when the caption's matching image name is empty or whitespace.
        /// </summary>
        private void MouseEnter(object param)
        {
            try
            {
                if (param != null)
                {
                    var source = param as UiGroupCaption;
                    if (source != null)
                    {
                        if (!string.IsNullOrWhiteSpace(source.DisplayImage))
                        {
                            SetPrimaryImage(source.DisplayImage);
                        }
                        else
                        {
                            SetPrimaryImage("");
                        }
                        
                        if (!string.IsNullOrWhiteSpace(source.DisplayImageSecondary))
                        {
                            SetSecondaryImage(source.DisplayImageSecondary);
                        }
                        else
                        {
                            SetSecondaryImage("");
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void MouseLeave(object param)
        {
            SetDefaultImages();
        }
    }
}
