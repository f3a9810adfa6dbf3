/*
 * Lists four view layouts: a details view and three thumbnail sizes.
 */
namespace EltaTo.CommonControls.UI {
  public enum ViewLayout {
    Details,
    MediumThumbnails,
    Thumbnails,
    LargeThumbnails
  }
}
