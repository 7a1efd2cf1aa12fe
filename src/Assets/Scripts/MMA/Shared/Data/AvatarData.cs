/*
 * Holds one avatar's id, name and sex code as plain get/set properties with no checks on any
 * value; as a SerializableSFSType it can be carried by Sfs2X class serialization.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class AvatarData : SerializableSFSType
    {
       private int avatarId;
       private String name;
       private int sex;
       
       
       public AvatarData(){ }

       public int AvatarId
       {
           get { return avatarId; }
           set { avatarId = value; }
       }

       public string Name
       {
           get { return name; }
           set { name = value; }
       }

       public int Sex
       {
           get { return sex; }
           set { sex = value; }
       }
    }
}
