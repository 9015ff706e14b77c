/*
 * Groups imported horizontal and vertical alignments by a shared key, so matching parts end up in
 * one Alignment, then imports every group into the native data. getName supplies the key: the
 * related item's sync id when it has one, otherwise the alignment's own. Adding a part whose key
 * already exists fills that slot of the existing entry, replacing any earlier part of the same
 * kind.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using belleno.ie;

namespace geometry {
    namespace ieimport {

        unsafe public sealed class Alignments
        {
            Dictionary<string, Alignment> aligns_ = new Dictionary<string,Alignment>();

            /// <summary>
            /// Plain dictionary lookup, so an unknown key throws KeyNotFoundException.
            /// </summary>
            [SpecialName]
            public Alignment op_Subscript(string index) {
                return aligns_[index];
            }

            public string getName<T>(T alg) where T : BaseAlignment 
            {
                string name;
                // Example: an alignment with sync id "V7" whose related item has sync id "H3" is
                // stored under "H3", sharing an entry with any alignment keyed "H3".
                if(alg.RelationItem != null && alg.RelationItem.SyncId != null) {
                    name = alg.RelationItem.SyncId;
                }else {
                    name = alg.SyncId;
                }
                return name;
            }
            public void Add(Valignment alg)
            {
                if (alg == null)
                    return;
                string name = getName(alg);

                if(aligns_.ContainsKey(name)) {
                    aligns_[name].VerAlignment = alg;
                }else{
                    Alignment a1 = new Alignment(name);
                    a1.VerAlignment = alg;
                    aligns_[name] = a1;
                }

            }
            public void Add(Halignment alg)
            {
                if (alg == null)
                    return;

                string name = getName(alg);
                if(aligns_.ContainsKey(name)) {
                    aligns_[name].HorAlignment = alg;
                }else{
                    Alignment a1 = new Alignment(name);
                    a1.HorAlignment = alg;
                    aligns_[name] = a1;
                }

            }
            public void Import(DexData* data) 
            {
                // Groups are imported in dictionary enumeration order, which is not guaranteed to
                // be insertion order.
                foreach(Alignment al in aligns_.Values) {
                    al.Import(data);
                }
            }
        }
    }
}
