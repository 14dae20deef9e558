/*
 * Holds a list of videos, each wrapping one neoXVidio. Equality is checked element by element in
 * list order and goes down to neoXVidio.Equals. Copy and CopyTo build new Vidio objects through
 * neoXVidio.Copy. Dispose empties the list after disposing each entry.
 */
using System;
using System.Collections.Generic;
using neoXPartner;

namespace neoXPartner
{
    public class VidioManager
    {
        public List<Vidio> vidios = new List<Vidio>();

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            VidioManager vv = obj as VidioManager;
            if(vv == null) return false;
            if(vv.vidios.Count != vidios.Count) return false;
            for(int i = 0; i < vidios.Count;i++)
            {
                if(!vidios[i].Equals(vv.vidios[i])) return false;
            }
            return true;
        }
        public override int GetHashCode() 
        {
            return base.GetHashCode();
        }

        public VidioManager Copy()
        {
            VidioManager vidioMng = new VidioManager();
            this.CopyTo(vidioMng);
            return vidioMng;
        }
        public void CopyTo(VidioManager vidioMng)
        {
            // Disposing the target first means its old entries are released and replaced, not
            // appended to.
            vidioMng.Dispose();
            vidios.ForEach(v => { vidioMng.vidios.Add(v.Copy()); });
        }
        public void Dispose()
        {
            vidios.ForEach(v => { v.Dispose(); });
            vidios.Clear();
        }
    }
    public class Vidio
    {
        public neoXVidio xvidio = new neoXVidio();//neo7動画

        bool isDisposed = false;

        public override bool Equals(object obj)
        {
            if(base.Equals(obj)) return true;

            Vidio v = obj as Vidio;
            if (v == null) return false;
            if(!this.xvidio.Equals(v.xvidio)) return false;
            
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public Vidio Copy()
        {
            Vidio v = new Vidio();
            this.CopyTo(v);
            return v;
        }
        public void CopyTo(Vidio vidio)
        {
            vidio.xvidio = xvidio.Copy();
        }

        /// <summary>
        /// Both conversions go through neoXVidio.Copy, in and out of the instance held here.
        /// </summary>
        public void FromNeoXVidio(neoXVidio xv)
        {
            this.xvidio = xv.Copy();
        }
        public neoXVidio ToNeoXVidio()
        {
            return xvidio.Copy();
        }

        public void Dispose()
        {
            // The isDisposed flag makes repeated calls harmless. Afterwards xvidio is a fresh
            // empty neoXVidio, but the flag stays set, so later Dispose calls skip even that new
            // instance.
            if (isDisposed) return;
            isDisposed = true;
            this.xvidio.data = null;
            this.xvidio = new neoXVidio();
        }
    }
}
