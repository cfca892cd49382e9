 

/*
 * Shares one barcode callback across the program: every Instance call returns the same object,
 * whose barcodeInfoRecved delegate carries a barcode string to its handler.
 */
namespace ScaleDataLib
{
    public class CommonDelegete
    {
      
            private static CommonDelegete singleton = null;
            public delegate void OnRecvedBarcodeInfo(string barcode);
            public OnRecvedBarcodeInfo barcodeInfoRecved = null;
       
            public static CommonDelegete Instance()
            {
                // Created on the first call only, so later callers see handlers assigned earlier.
                if (singleton == null)
                {
                    singleton = new CommonDelegete();
                }
                return singleton;
            }
        
    }
}
