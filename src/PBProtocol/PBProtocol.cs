/*
 * Lists the numeric ids of the messages exchanged with the server, marked with protobuf-net
 * attributes whose Name and Value repeat each member's name and number. Entries are grouped by
 * feature in number ranges: session in the 100s, player and notifications from 140, items in the
 * 300s, dungeon and fight in the 400s, wheel and buffers from 450, tasks from 500, fish tags from
 * 550, units from 1200 and chat at 1295. Most requests pair with a reply one number away, as
 * ReqLogin 100 and AckLogin 101. These enums are written as their integers, so a renumbered entry
 * is read as a different message.
 */
using ProtoBuf;
namespace PBProtocol
{
	[ProtoContract(Name = @"PBProtocol")]
	public enum PBProtocol
	{
		[ProtoEnum(Name = @"ReqLogin", Value = 100)]
		ReqLogin = 100,

		[ProtoEnum(Name = @"AckLogin", Value = 101)]
		AckLogin = 101,

		[ProtoEnum(Name = @"ReqReLogin", Value = 108)]
		ReqReLogin = 108,

		[ProtoEnum(Name = @"AckReLogin", Value = 109)]
		AckReLogin = 109,

		/// <summary>
		/// AckDisconnect has no request, and 110 sits between the relogin pair (108, 109) and the
		/// heartbeat pair (111, 112).
		/// </summary>
		[ProtoEnum(Name = @"AckDisconnect", Value = 110)]
		AckDisconnect = 110,

		/// <summary>
		/// Here the request is odd (111) and the reply even (112), the reverse of the login pairs.
		/// </summary>
		[ProtoEnum(Name = @"ReqHeart", Value = 111)]
		ReqHeart = 111,

		[ProtoEnum(Name = @"AckHeart", Value = 112)]
		AckHeart = 112,

		/// <summary>
		/// From 140 to 184 there are only Ack entries, with no matching requests in this enum.
		/// </summary>
		[ProtoEnum(Name = @"AckEnterGame", Value = 140)]
		AckEnterGame = 140,

		[ProtoEnum(Name = @"AckInitPlayerInfo", Value = 150)]
		AckInitPlayerInfo = 150,

		[ProtoEnum(Name = @"AckUpdatePlayerInfo", Value = 151)]
		AckUpdatePlayerInfo = 151,

		[ProtoEnum(Name = @"AckTips", Value = 182)]
		AckTips = 182,

		[ProtoEnum(Name = @"AckRewards", Value = 183)]
		AckRewards = 183,
	
		[ProtoEnum(Name = @"AckReddot", Value = 184)]
		AckReddot = 184,

		[ProtoEnum(Name = @"AckUpdateBag", Value = 300)]
		AckUpdateBag = 300,

		[ProtoEnum(Name = @"AckDelBagItem", Value = 301)]
		AckDelBagItem = 301,

		/// <summary>
		/// AckUpdateUsed and AckDelUsedItem use 3302 and 3303, outside the 300 to 309 block of the
		/// nearby bag and item entries.
		/// </summary>
		[ProtoEnum(Name = @"AckUpdateUsed", Value = 3302)]
		AckUpdateUsed = 3302,
		
		[ProtoEnum(Name = @"AckDelUsedItem", Value = 3303)]
		AckDelUsedItem = 3303,

		/// <summary>
		/// Item requests pair with the next odd number: 302/303, 304/305, 306/307, 308/309.
		/// </summary>
		[ProtoEnum(Name = @"ReqItemLevelUp", Value = 302)]
		ReqItemLevelUp = 302,

		[ProtoEnum(Name = @"AckItemLevelUp", Value = 303)]
		AckItemLevelUp = 303,

		[ProtoEnum(Name = @"ReqItemChangeSkin", Value = 304)]
		ReqItemChangeSkin = 304,

		[ProtoEnum(Name = @"AckItemChangeSkin", Value = 305)]
		AckItemChangeSkin = 305,
		
		[ProtoEnum(Name = @"ReqSellItem", Value = 306)]
		ReqSellItem = 306,

		[ProtoEnum(Name = @"AckSellItem", Value = 307)]
		AckSellItem = 307,

		[ProtoEnum(Name = @"ReqRodRepair", Value = 308)]
		ReqRodRepair = 308,

		[ProtoEnum(Name = @"AckRodRepair", Value = 309)]
		AckRodRepair = 309,

		/// <summary>
		/// Dungeon and fight messages span 401 to 412, with requests odd and replies even;
		/// AckNotifyFish and AckAddFish stand alone.
		/// </summary>
		[ProtoEnum(Name = @"ReqEnterDungeon", Value = 401)]
		ReqEnterDungeon = 401,

		[ProtoEnum(Name = @"AckEnterDungeon", Value = 402)]
		AckEnterDungeon = 402,

		[ProtoEnum(Name = @"ReqFightResult", Value = 403)]
		ReqFightResult = 403,

		[ProtoEnum(Name = @"AckFightResult", Value = 404)]
		AckFightResult = 404,

		[ProtoEnum(Name = @"ReqRefreshScene", Value = 405)]
		ReqRefreshScene = 405,

		[ProtoEnum(Name = @"AckRefreshScene", Value = 406)]
		AckRefreshScene = 406,

		[ProtoEnum(Name = @"ReqFightDoResult", Value = 407)]
		ReqFightDoResult = 407,

		[ProtoEnum(Name = @"AckFightDoResult", Value = 408)]
		AckFightDoResult = 408,

		[ProtoEnum(Name = @"AckNotifyFish", Value = 409)]
		AckNotifyFish = 409,

		[ProtoEnum(Name = @"ReqFightBreak", Value = 410)]
		ReqFightBreak = 410,

		[ProtoEnum(Name = @"AckFightBreak", Value = 411)]
		AckFightBreak = 411,

		[ProtoEnum(Name = @"AckAddFish", Value = 412)]
		AckAddFish = 412,

		[ProtoEnum(Name = @"AckWheelInfo", Value = 450)]
		AckWheelInfo = 450,

		[ProtoEnum(Name = @"ReqWheelItems", Value = 451)]
		ReqWheelItems = 451,

		[ProtoEnum(Name = @"AckWheelItems", Value = 452)]
		AckWheelItems = 452,

		[ProtoEnum(Name = @"ReqWheelResult", Value = 453)]
		ReqWheelResult = 453,

		[ProtoEnum(Name = @"AckWheelResult", Value = 454)]
		AckWheelResult = 454,

		[ProtoEnum(Name = @"ReqBuffers", Value = 460)]
		ReqBuffers = 460,

		[ProtoEnum(Name = @"AckBuffers", Value = 461)]
		AckBuffers = 461,

		/// <summary>
		/// ReqBufferTimeout, ReqOpenTask, ReqDetailFishTag and ReqUpdatePlayerUnitCoords have no
		/// Ack entry.
		/// </summary>
		[ProtoEnum(Name = @"ReqBufferTimeout", Value = 462)]
		ReqBufferTimeout = 462,

		[ProtoEnum(Name = @"ReqUpdateTask", Value = 500)]
		ReqUpdateTask = 500,

		[ProtoEnum(Name = @"AckUpdateTask", Value = 501)]
		AckUpdateTask = 501,

		[ProtoEnum(Name = @"ReqGetTaskReward", Value = 502)]
		ReqGetTaskReward = 502,

		[ProtoEnum(Name = @"AckGetTaskReward", Value = 503)]
		AckGetTaskReward = 503,

		[ProtoEnum(Name = @"ReqFishManReturn", Value = 504)]
		ReqFishManReturn = 504,

		[ProtoEnum(Name = @"AckFishManReturn", Value = 505)]
		AckFishManReturn = 505,

		[ProtoEnum(Name = @"ReqOpenTask", Value = 506)]
		ReqOpenTask = 506,

		[ProtoEnum(Name = @"ReqFishTagList", Value = 550)]
		ReqFishTagList = 550,

		[ProtoEnum(Name = @"AckFishTagList", Value = 551)]
		AckFishTagList = 551,

		[ProtoEnum(Name = @"ReqDetailFishTag", Value = 552)]
		ReqDetailFishTag = 552,

		[ProtoEnum(Name = @"AckInitUnits", Value = 1200)]
		AckInitUnits = 1200,

		[ProtoEnum(Name = @"AckUpdateUnits", Value = 1201)]
		AckUpdateUnits = 1201,

		[ProtoEnum(Name = @"AckDeleteUnits", Value = 1202)]
		AckDeleteUnits = 1202,

		[ProtoEnum(Name = @"ReqPlayerUnitDetailInfo", Value = 1210)]
		ReqPlayerUnitDetailInfo = 1210,

		[ProtoEnum(Name = @"AckPlayerUnitDetailInfo", Value = 1211)]
		AckPlayerUnitDetailInfo = 1211,

		[ProtoEnum(Name = @"ReqUpdatePlayerUnitCoords", Value = 1220)]
		ReqUpdatePlayerUnitCoords = 1220,

		[ProtoEnum(Name = @"ReqChat", Value = 1295)]
		ReqChat = 1295,

		[ProtoEnum(Name = @"AckChat", Value = 1296)]
		AckChat = 1296,
	}

}
