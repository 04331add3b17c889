/*
 * Holds the four bit positions as manufacturer parameters and hands out one UserPort per axis,
 * built from those positions. Construction assigns Name and then triggers Load, which deserializes
 * stored values over the field defaults 16 to 19; Save writes the current values back. The port
 * list is created on first access to UserPort and then kept, so bit positions changed afterwards
 * only reach ports once this object is rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;

namespace SystemFunction
{
    public class UserPorts : ISerializableObject
    {
        List<UserPort> userPort;
        public UserPort[] UserPort
        {
            get
            {
                // Once built, the list is reused; each call still returns a new array, but its
                // elements are the same UserPort objects, so test overrides set through it
                // persist.
                if (userPort != null) { return userPort.ToArray(); }
                
                userPort = new List<SystemFunction.UserPort>();
                // The count comes from Axes.Length at first access: for example, three axes give
                // ports with index 0, 1 and 2, all sharing the current four bit IDs.
                for (int i = 0; i < ((dynamic)Phoenix.G).Axes.Length; i++)
                {
                    var r = new UserPort( i, dI1BitID, dI2BitID, dI3BitID, dI4BitID);
                    userPort.Add(r);
                }
                return userPort.ToArray();
            }
        }

        public UserPort this[int id]
        {
            get
            {
                // Builds a fresh array on every call; an id outside 0 to port count minus one
                // throws IndexOutOfRangeException.
                return UserPort[id];
            }
        }

        public UserPorts()
        {
            // Name is assigned before Load so that it is already in place when the load runs.
            Name = "UserPorts";
            Load = true;
        }

        int dI1BitID = 16;

        [Param("Control"), Attr("EffectTime", "Restart"), Attr("Name", "${LS:Param.DI1BitID, 数字输入1位数}"), Attr("Desc", "${LS:Param.DI1BitID_Desc, 数字输入1位数。}")
        , Attr("Tag", "Manufacturer")]
        public int DI1BitID 
        {
            get { return dI1BitID; }
            set { dI1BitID = value; }
        }


        int dI2BitID = 17;
        [Param("Control"), Attr("EffectTime", "Restart"), Attr("Name", "${LS:Param.DI2BitID, 数字输入2位数}"), Attr("Desc", "${LS:Param.DI2BitID_Desc, 数字输入2位数。}")
        , Attr("Tag", "Manufacturer")]
        public int DI2BitID 
        {
            get {   return dI2BitID;}
            set {   dI2BitID = value;}
        }

        int dI3BitID = 18;
        [Param("Control"), Attr("EffectTime", "Restart"), Attr("Name", "${LS:Param.DI3BitID, 数字输入3位数}"), Attr("Desc", "${LS:Param.DI3BitID_Desc, 数字输入3位数。}")
        , Attr("Tag", "Manufacturer")]
        public int DI3BitID 
        {
            get { return dI3BitID; }
            set { dI3BitID = value; }
        }

        int dI4BitID = 19;
        [Param("Control"), Attr("EffectTime", "Restart"), Attr("Name", "${LS:Param.DI4BitID, 数字输入4位数}"), Attr("Desc", "${LS:Param.DI4BitID_Desc, 数字输入4位数。}")
        , Attr("Tag", "Manufacturer")]
        public int DI4BitID 
        {
            get { return dI4BitID; }
            set { dI4BitID = value; }
        }

        #region ISerializableObject 成员

        public string Name { get; set; }

        public bool Load
        {
            set
            {
                // Assigning false is ignored, so only assigning true runs a load; the property has
                // no getter.
                if (value == false) return;
                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }

        public bool Save
        {
            set
            {
                // Mirrors Load: assigning true serializes this object's current state and stores
                // it, while false does nothing.
                if (value == false) return;
                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }

        #endregion
    }
}
