/*
 * Pairs one horizontal and one vertical alignment under a shared key for import, and holds the
 * native pointers that the pair is written into. updateName keeps the original key as the sync id,
 * then takes the horizontal part's name, or the vertical part's if the horizontal has none.
 * addAligment appends a part both to the data's alignment list and to a given native alignment.
 * addAligments registers al_ with the document. Disposing with true calls release.
 */
using System;
using System.Runtime.InteropServices;


using Bentley.GeometryNET; 
using belleno.ie;


namespace geometry 
{
    namespace ieimport 
    {
        unsafe public sealed partial class Alignment : IDisposable
        {
            private Halignment  hal_;
            private Valignment  val_;
            private DexData*    data_;
            private DexHorizontalAlignment* dexhal_;
            private DexVerticalAlignment*   dexval_;
            private  string     name_;
            private  string     sync_id_;
            private  string     sname_;
            private  DexAlignment* al_;

            /// <summary>
            /// Every native pointer starts null and the grouping key becomes the name; the two
            /// parts are attached later through the properties.
            /// </summary>
            public Alignment(string name) {
                hal_   = null;
                val_   = null;
 
                data_  = null;
                dexhal_= null;
                dexval_= null;
                name_   = name;
                sync_id_= null;
                sname_  = null; 
                al_     = null; 
            }

            public Halignment HorAlignment 
            {
                get {
                      return hal_;
                }
                set {
                      hal_ = value; 
                }
            }

            public Valignment VerAlignment 
            {
                get {
                    return val_;
                }
                set {
                    val_ = value;
                }
            }
         
            private void addAligment(DexAlignment* al, IDexAlignmentPart* aligment)
            {
                // A null part is ignored, so the data's list and the native alignment either both
                // receive a part or neither does.
                if (aligment != null) {
                    data_->Alignments()->append(aligment);
                    al->appendAlignmentPart(aligment);
                }
            return;
            }

            private void updateName()
            {
                // The key is saved before name_ is overwritten. Example: key "A1" with a
                // horizontal part named "Main" gives sync_id_ "A1" and name_ "Main"; with neither
                // part named, both stay "A1".
                sync_id_ = name_;
                if( hal_ != null && hal_.Name != null){
                    name_ = hal_.Name;
                } else if( val_ != null && val_.Name != null) {
                    name_ = val_.Name;
                }
            }
            public void addAligments()
            {  
               // data_ is dereferenced here, so it must already point at valid data before this is
               // called.
               if(currentAligment() == null)
                   data_->Document()->addAlignment(al_);
            }

            protected void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
                if (disposing) 
                    release();
              return;
            }
     
            public void Dispose()
            {
                this.Dispose(true);
                System.GC.SuppressFinalize ((object) this);
                return;
            }
        }
    }
}
