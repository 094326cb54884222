using Assets.OO.Scripts.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers
{
    /// <summary>
    /// Gives the player the pet of the code: a new pet, or one more of a pet already owned.
    /// The first pet given this way is kept as the player's first gacha pet.
    /// </summary>
    public class PetModifier : Modifier
    {
        private readonly Packet.UserData remoteData;
        private readonly Packet.AttributeUnit remoteAttData;

        /// <summary>
        /// Null leaves take_status as it is, so SetStatus is optional.
        /// </summary>
        private UserPetTakeStatus? takeStatus;
        private Packet.UserPet resultSnapShot;

        public PetModifier(Packet.UserData _remoteData, Packet.AttributeUnit _remoteAttData)
        {
            remoteData = _remoteData;
            remoteAttData = _remoteAttData;
        }

        public void SetStatus(UserPetTakeStatus _takeStatus)
        {
            takeStatus = _takeStatus;
        }

        public override void Excute()
        {
            var userPet = remoteData.user_pet.Find(_userPet => _userPet.pet_code == code);

            if (userPet == null)
            {
                // A new pet keeps the packet's default count; only a pet owned again raises
                // cumulative_number.
                userPet = remoteData.user_pet.Push(new Packet.UserPet { pet_code = code });
            }
            else
            {
                userPet.cumulative_number++;
            }

            if (takeStatus.HasValue)
            {
                userPet.take_status = (int)takeStatus.Value;
            }

            // 0 means no first gacha pet yet. Both packets are set so that they agree.
            if (remoteData.first_gashapon_pet == 0)
            {
                remoteData.first_gashapon_pet = code;
                remoteAttData.first_gashapon_pet = code;
            }

            // The deep copy keeps the returned result from following later changes to the owned
            // pet. GetResultSnapShot returns null until Excute has run.
            resultSnapShot = userPet.DeepClone();
        }

        public Packet.UserPet GetResultSnapShot()
        {
            return resultSnapShot;
        }

        public override int GetResultSnapShotCode()
        {
            return code;
        }
    }
}
