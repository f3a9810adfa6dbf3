/*
 * Wraps one Revit FamilySymbol for WPF binding. Names and the id are read live from the symbol,
 * and a 128×128 preview is rendered into a WPF BitmapSource on each read. Identity rests on Path,
 * which is built only from the family's name. As a result, two different types of the same family
 * compare equal and hash alike.
 */
using Autodesk.Revit.DB;

using EltaTo.Utilities;
using AppDomainUtils = EltaTo.Utilities.AppDomainUtils;
using SerializationUtils = EltaTo.Utilities.SerializationUtils;
using EltaTo.Wpf.Extensions.Base;

using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;

namespace EltaTo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class FamilyTypeVM : BindableBase, IEquatable<FamilyTypeVM>
    {
        private FamilySymbol _familyType;
        private string _familyTypeName;
        private bool _isSelected;
        /// <summary>
        /// Leaves _familyType null, so FSymbolId, FamilyTypeName, ImageData, Path and the display
        /// members throw until it is assigned, as CloneFamily does.
        /// </summary>
        public FamilyTypeVM() { }
        public FamilyTypeVM(FamilySymbol fs)
        {
            _familyType = fs;
        }

        public ElementId FSymbolId => _familyType.Id;

        public string FamilyTypeName
        {
            get => _familyType.Name;

            set => SetProperty(ref _familyTypeName, value);
        }

        public BitmapSource ImageData
        {
            get
            {
                // Nothing is cached: every get asks Revit for a new preview. A null bitmap makes
                // the property return null.
                Bitmap bmp = _familyType.GetPreviewImage(new System.Drawing.Size(128, 128));
                BitmapSource image = null;

                if (bmp != null)
                {
                    // GetHbitmap creates an unmanaged GDI handle. The finally block frees it with
                    // DeleteObject even when the conversion throws, so repeated reads do not leak
                    // handles.
                    IntPtr ptrImage = bmp.GetHbitmap();

                    try
                    {

                        // Copies the pixels into a WPF-owned source sized 128×128, after which the
                        // GDI handle is no longer needed.
                        image = Imaging.CreateBitmapSourceFromHBitmap(
                            ptrImage,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            BitmapSizeOptions.FromWidthAndHeight(128, 128));
                    }
                    finally
                    {
                        // A failure while freeing the handle is swallowed, so an image already
                        // built is still returned.
                        try
                        {
                            DeleteObject(ptrImage);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return image;
            }
        }
        public bool IsPNGAvailable
        {
            get
            {
                // Tests availability by rendering the whole preview and discarding it, so it costs
                // as much as reading ImageData.
                if (ImageData == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary> Fassade function around the GDI function. </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Appends ".rfa" to the family name (for example, Desk gives Desk.rfa) and passes it to
        /// ApplicationData.GetFileName with true. Equals and GetHashCode use this value.
        /// </summary>
        public string Path
            => AppDomainUtils.ApplicationData.GetFileName(
                _familyType.Family.Name + ".rfa", true);

        public string FamilyName => _familyType.Family.Name;

        /// <summary>
        /// Formats as "family : type", for example "Desk : 1500x750"; ToString returns the same
        /// text.
        /// </summary>
        public string DisplayName => $"{_familyType.FamilyName} : {FamilyTypeName}";

        public override string ToString()
        {
            return $"{_familyType.FamilyName} : {FamilyTypeName}";
        }

        public FamilyTypeVM CloneFamily()
        {
            FamilyTypeVM clone = SerializationUtils.Serializer.CloneObjectByXmlSerialization<FamilyTypeVM>(this);
            // Sets the clone's private symbol field to this instance's symbol, so both wrappers
            // point at the same FamilySymbol.
            clone._familyType = _familyType;
            return clone;
        }

        public FamilyTypeVM CloneByObject()
        {
            // Delegates to the CloneObject extension method; unlike CloneFamily, it does not set
            // _familyType itself.
            return this.CloneObject<FamilyTypeVM>();
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as FamilyTypeVM);
        }

        public bool Equals(FamilyTypeVM other)
        {
            // Compares paths case-insensitively via ToLower, so "Desk.rfa" and "DESK.RFA" match. A
            // null other gives null on the right, so the result is false.
            return Path.ToLower() == other?.Path.ToLower();
        }

        public override int GetHashCode()
        {
            return Path.GetHashCode();
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value);

            }
        }

    }
}
