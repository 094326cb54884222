/*
 * Checks offline-server rules without the game loop: weighted random picks, item and pet grants to
 * user data, and conversions from codes and bonus kinds. Each grant runs through one helper that
 * sets a modifier's code and amount before running it.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.OO.Scripts.Common.Utilities;
using Assets.OO.Scripts.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using Packet;
using Xunit;

namespace Game.Tests
{
	public class VirtualServerRulesTests
	{
		[Fact]
		public void RandomizerTakesOnlyWeightedKeys()
		{
			// Weight 0 makes key 1 unreachable. With weights of 3 to 1, key 2 should outnumber key
			// 3 over 400 draws.
			var randomizer = WeightedRandomizer.From(new Dictionary<int, int> { { 1, 0 }, { 2, 3 }, { 3, 1 } });
			int[] taken = Enumerable.Range(0, 400).Select(i => randomizer.TakeOne()).ToArray();
			Assert.DoesNotContain(1, taken);
			Assert.Contains(3, taken);
			Assert.True(taken.Count(k => k == 2) > taken.Count(k => k == 3));
		}

		[Fact]
		public void ItemModifierAddsToOwnedItemOrCreatesIt()
		{
			UserData data = new UserData();
			data.user_item.Add(new UserItem { item_code = 404001, item_amount = 2 });
			// A negative amount subtracts, so 2 plus -1 leaves 1. A code the user does not own
			// gets a new entry with the given amount.
			Run(new ItemModifier(data), 404001, -1);
			Run(new ItemModifier(data), 404002, 5);
			Assert.Equal(1, data.user_item.Single(i => i.item_code == 404001).item_amount);
			Assert.Equal(5, data.user_item.Single(i => i.item_code == 404002).item_amount);
		}

		[Fact]
		public void PetModifierCountsRepeatsAndKeepsTheFirstGachaPet()
		{
			UserData data = new UserData();
			AttributeUnit attributes = new AttributeUnit();
			Run(new PetModifier(data, attributes), 200211, 1);
			Run(new PetModifier(data, attributes), 200221, 1);
			// Granting 200211 again adds no entry but raises its repeat count to 1. The first pet
			// granted stays recorded even after a different one.
			Run(new PetModifier(data, attributes), 200211, 1);
			Assert.Equal(2, data.user_pet.Count);
			Assert.Equal(1, data.user_pet.Single(p => p.pet_code == 200211).cumulative_number);
			Assert.Equal(200211, attributes.first_gashapon_pet);
		}

		[Fact]
		public void CodesConvertToTheirKindsAndUnknownOnesAreRefused()
		{
			Assert.Equal(CodeType.Prop, 404001.ToCodeType());
			Assert.Equal(CodeType.Pet, 200211.ToCodeType());
			// Unmapped codes and bonus kinds throw ArgumentException rather than returning a
			// default.
			Assert.Throws<ArgumentException>(() => 999999.ToCodeType());
			Assert.Equal(RewardType.Emerald, BonusType.Diamond.ToRewardType());
			Assert.Throws<ArgumentException>(() => BonusType.Dead.ToRewardType());
		}

		/// <summary>
		/// A fresh modifier is built for each grant, and all of them share one UserData. Code and
		/// amount must be set before Excute runs.
		/// </summary>
		static void Run(Modifier modifier, int code, int amount)
		{
			modifier.SetCode(code);
			modifier.SetAmount(amount);
			modifier.Excute();
		}
	}
}
