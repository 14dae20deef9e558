/*
 * Creates departments with the lowest free id and the first unused default name, keeping all of
 * them in one public list.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace neoXPartner
{
	/// <summary>部門データマネージャ</summary>
    public class DepartmentManager
    {
        public List<PartnerDerpartment> departnerments = new List<PartnerDerpartment>();

        public PartnerDerpartment NewDepartment()
        {
            PartnerDerpartment dep = new PartnerDerpartment();
            // The new entry is already in the list during the searches below, but its id 0 and
            // empty name never match a candidate, since ids start at 1 and candidate names end in
            // a number.
            this.departnerments.Add(dep);
            dep.id = GetAFreeId();
            dep.name = GetACaption();

            return dep;
        }

        /// <summary>
        /// Scans Department1 to Department100 for the first unused name and falls back to plain
        /// Department.
        /// </summary>
        string GetACaption()
        {
            string name = "Department";
            for (uint i = 1; i <= 100; i++)
            {
                bool ok = false;
                foreach (PartnerDerpartment dep in departnerments)
                {
                    if (dep.name == name + i.ToString())
                    {
                        ok = true;
                        break;
                    }
                }

                if (!ok)
                    return name + i.ToString();
            }
            return name;
        }

        /// <summary>
        /// Returns the smallest id from 1 to 99 not yet used, for example 2 when ids 1 and 3 exist,
        /// or 0 if all are taken.
        /// </summary>
        uint GetAFreeId()
        {
            for (uint i = 1; i < 100; i++)
            {
                bool ok = false;
                foreach (PartnerDerpartment dep in departnerments)
                {
                    if (dep.id == i)
                    {
                        ok = true;
                        break;
                    }
                }

                if (!ok)
                    return i;
            }
            return 0;
        }
    }

}
