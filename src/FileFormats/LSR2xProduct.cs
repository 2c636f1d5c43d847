/*
 * Holds a 2.x product name list as an LSRRoasterProducts object, built empty, from an existing
 * list, from plain names, or by converting a 1.x products file. Loading reads from the passed
 * stream first and falls back to FileHandle, succeeding whenever a list comes back. Saving writes
 * the list to the path of FileHandle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalrinorLoggingStatic;
using roaster_core;
using LSRBeijeriXCFLib;

namespace roaster_core.FileFormats
{
    public class LSR2xProduct : LSR2XBase
    {
        private bool _converted = false;
        public bool Converted
        {
            get => _converted;
            set => _converted = value;
        }

        public LSR2xProduct(Stream Stream2Open) : base(Stream2Open)
        {
        }

        /// <summary>
        /// This constructor uses the base parameterless constructor, and a null argument gives an
        /// empty product list so ScreenProducts is always set.
        /// </summary>
        public LSR2xProduct(LSRBeijeriXCFLib.LSRRoasterProducts screen_products = null) 
        {
            if (screen_products == null)
            {
                ScreenProducts = new LSRBeijeriXCFLib.LSRRoasterProducts();
            }
            else
            {
                ScreenProducts = screen_products;
            }
        }

        public LSR2xProduct(Beijer1xProducts ConvertingProducts)
        {
            // The 1.x source is kept as the legacy file and its handle is taken over, so a save
            // writes to the 1.x file's location.
            _associated1XFile = ConvertingProducts;
            ScreenProducts = new LSRBeijeriXCFLib.LSRRoasterProducts();
            this.FileHandle = ConvertingProducts.FileHandle;
            // The 1.x names are appended in their existing order to a new, empty list.
            ScreenProducts.ProductNames.AddRange(ConvertingProducts.Products);
            // The converted list exists only in memory, so it is marked unsaved and Converted is
            // set for callers.
            this.IsSaved = false;
            Converted = true;
        }
        /// <summary>
        /// Creates a products file holding the given product names.
        /// </summary>
        /// <param name="ListOfProducts"></param>
        public LSR2xProduct(List<string> ListOfProducts)
        {
            var convert = new LSRRoasterProducts();
            // Names are copied into a new list, so later changes to the passed list do not reach
            // this object.
            convert.ProductNames.AddRange(ListOfProducts);
            ScreenProducts = convert;
        }
        private LSRBeijeriXCFLib.LSRRoasterProducts _screen_Products;
        /// <summary>
        /// instance of class implementing an LSRProduct array
        /// </summary>
        public LSRBeijeriXCFLib.LSRRoasterProducts ScreenProducts { get => _screen_Products;  set => _screen_Products = value; }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            _fileTypeCorrect = false;
            _format = LSRFormatTypes.LSR2xProductsFormat;
            try
            {
                // A passed stream takes precedence over FileHandle, the reverse of the config
                // classes.
                if (passedStream != null)
                {
                    _screen_Products = LSRBeijeriXCFLib.LSRRoasterProducts.LoadProdList(passedStream);
                }
                else
                {
                    if (this.FileHandle != null)
                    {
                        _screen_Products = LSRBeijeriXCFLib.LSRRoasterProducts.LoadProdList(this.FileHandle);
                    }
                }
                // Success only requires a non-null list; an empty list still counts as a products
                // file.
                if (_screen_Products != null)
                {
                    _fileTypeCorrect = true;
                }
                else
                {
                    LLog.AppLog.Error("LSR2xProduct FileTypeTestNLoad failed to load the file");
                }
            }
            catch (Exception e)
            {
                LLog.AppLog.Error(e.Message);

                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            // Note this saves to the location of the file handle, not to the passed file.
            if ((_screen_Products != null) && (FileHandle.Directory.Exists))
            {
                // The write uses FileHandle.FullName, and the directory check above keeps it from
                // running when the folder is gone.
                _screen_Products.LSR_SaveProdList(this.FileHandle.FullName);
            }
        }
    }
}
