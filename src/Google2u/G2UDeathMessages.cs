/*
 * Holds a fixed table of death messages, one row per message, grouped by cause through the prefix
 * of each key. A single shared instance is built once, and its constructor fills Rows in exactly
 * the order of the rowIds enumeration, so an enum value converted to int is that row's index in
 * Rows. Callers look rows up either by enum value or by the enum member's name as a string, and
 * both paths rely on that index match. A string that fails to parse is logged through Unity and
 * yields null instead of an exception.
 */
namespace Google2u {
	using System.Collections.Generic;
	using UnityEngine;

	// Spreadsheet Script Class
	public sealed class G2UDeathMessages : IGoogle2uDB {
		/// <summary>
		/// Each member's implicit integer value, counting from 0 in declaration order, is used
		/// directly as an index into Rows. Inserting, removing or reordering members shifts every
		/// later lookup unless the constructor's Add calls are changed in the same order.
		/// </summary>
		public enum rowIds {
			/// <summary>
			/// Bitey_00 to Bitey_05 take values 0 through 5.
			/// </summary>
			Bitey_00,
			Bitey_01,
			Bitey_02,
			Bitey_03,
			Bitey_04,
			Bitey_05,
			/// <summary>
			/// The Spider group starts at 6, so Spider_00 maps to the seventh row added in the
			/// constructor.
			/// </summary>
			Spider_00,
			Spider_01,
			Spider_02,
			Spider_03,
			Spider_04,
			Spider_05,
			Spider_06,
			Spider_07,
			/// <summary>
			/// Web_01 to Web_06 take values 14 to 19; the suffixes in this group start at 01,
			/// unlike the Bitey and Spider groups.
			/// </summary>
			Web_01,
			Web_02,
			Web_03,
			Web_04,
			Web_05,
			Web_06,
			/// <summary>
			/// Spikes_00 to Spikes_04 are values 20 to 24.
			/// </summary>
			Spikes_00,
			Spikes_01,
			Spikes_02,
			Spikes_03,
			Spikes_04,
			/// <summary>
			/// Lava_00 to Lava_06 are values 25 to 31.
			/// </summary>
			Lava_00,
			Lava_01,
			Lava_02,
			Lava_03,
			Lava_04,
			Lava_05,
			Lava_06,
			/// <summary>
			/// WrongWay_00 is the only member of its group, with value 32.
			/// </summary>
			WrongWay_00,
			/// <summary>
			/// Starve_01 to Starve_08 are values 33 to 40, making 41 members in all.
			/// </summary>
			Starve_01,
			Starve_02,
			Starve_03,
			Starve_04,
			Starve_05,
			Starve_06,
			Starve_07,
			Starve_08
		}
		
	
		
		
		
		/// <summary>
		/// Lists the same 41 names as rowIds in the same order, so rowNames[i] is the name of the
		/// enum member with value i. The lookup methods never read this array, so it has to be kept
		/// in step with the enum by hand.
		/// </summary>
		public         string[]                        rowNames = {"Bitey_00","Bitey_01","Bitey_02","Bitey_03","Bitey_04","Bitey_05","Spider_00","Spider_01","Spider_02","Spider_03","Spider_04","Spider_05","Spider_06","Spider_07","Web_01","Web_02","Web_03","Web_04","Web_05","Web_06","Spikes_00","Spikes_01","Spikes_02","Spikes_03","Spikes_04","Lava_00","Lava_01","Lava_02","Lava_03","Lava_04","Lava_05","Lava_06","WrongWay_00","Starve_01","Starve_02","Starve_03","Starve_04","Starve_05","Starve_06","Starve_07","Starve_08"};
		/// <summary>
		/// Filled once by the private constructor. Because it is a public, mutable list, any add,
		/// remove or reorder by outside code breaks the index match with rowIds that every GetRow
		/// and GetGenRow overload depends on.
		/// </summary>
		public List<G2UDeathMessagesRow> Rows = new List<G2UDeathMessagesRow>();
		
		
		/// <summary>
		/// Keeping the instance in a nested class places its creation inside that class's static
		/// initialization. The runtime performs that initialization once per type, so the table is
		/// built a single time even when several threads reach it.
		/// </summary>
		private class NestedG2UDeathMessages {
			internal static readonly G2UDeathMessages instance = new G2UDeathMessages();
		}
		
		/// <summary>
		/// Every caller receives the same object, so the rows are shared, and a change made to a
		/// row or to Rows is seen by all callers.
		/// </summary>
		public static G2UDeathMessages Instance {
			get { return NestedG2UDeathMessages.instance; }
		}
		
		/// <summary>
		/// Private, so Instance is the only way to obtain the table. Each Add passes the row key
		/// first, matching the enum member name, followed by seven text columns. In these rows the
		/// second text column holds the Chinese text and the others repeat the English.
		/// </summary>
		private G2UDeathMessages() {
			Rows.Add (new G2UDeathMessagesRow("Bitey_00", "Don't go in ahead!", "不要往前飞！", "Don't go in ahead!", "Don't go in ahead!", "Don't go in ahead!", "Don't go in ahead!", "Don't go in ahead!"));
			Rows.Add (new G2UDeathMessagesRow("Bitey_01", "Don't let them go to your head.", "不要让他们碰到你的头", "Don't let them go to your head.", "Don't let them go to your head.", "Don't let them go to your head.", "Don't let them go to your head.", "Don't let them go to your head."));
			Rows.Add (new G2UDeathMessagesRow("Bitey_02", "Nom nom nom.", "嗯...真好吃...", "Nom nom nom.", "Nom nom nom.", "Nom nom nom.", "Nom nom nom.", "Nom nom nom."));
			Rows.Add (new G2UDeathMessagesRow("Bitey_03", "Don't feed the plants!", "不要被那些植物吃掉！", "Don't feed the plants!", "Don't feed the plants!", "Don't feed the plants!", "Don't feed the plants!", "Don't feed the plants!"));
			Rows.Add (new G2UDeathMessagesRow("Bitey_04", "Don't hug the plants!", "不要碰那些植物！", "Don't hug the plants!", "Don't hug the plants!", "Don't hug the plants!", "Don't hug the plants!", "Don't hug the plants!"));
			Rows.Add (new G2UDeathMessagesRow("Bitey_05", "You've become a light snack.", "你已经了成为他的一盘点心", "You've become a light snack.", "You've become a light snack.", "You've become a light snack.", "You've become a light snack.", "You've become a light snack."));
			Rows.Add (new G2UDeathMessagesRow("Spider_00", "Looks like you're dinner tonight!", "看来你成为它今晚的一顿大餐了！", "Looks like you're dinner tonight!", "Looks like you're dinner tonight!", "Looks like you're dinner tonight!", "Looks like you're dinner tonight!", "Looks like you're dinner tonight!"));
			Rows.Add (new G2UDeathMessagesRow("Spider_01", "Eight-legged Lamper eater.", "八条腿的专业小灯侠掠食者", "Eight-legged Lamper eater.", "Eight-legged Lamper eater.", "Eight-legged Lamper eater.", "Eight-legged Lamper eater.", "Eight-legged Lamper eater."));
			Rows.Add (new G2UDeathMessagesRow("Spider_02", "Eight Legs of NOPE!", "八条腿的...还是免了吧", "Eight Legs of NOPE!", "Eight Legs of NOPE!", "Eight Legs of NOPE!", "Eight Legs of NOPE!", "Eight Legs of NOPE!"));
			Rows.Add (new G2UDeathMessagesRow("Spider_03", "Catches thieves and fireflies. ", "专职抓萤火虫！", "Catches thieves and fireflies. ", "Catches thieves and fireflies. ", "Catches thieves and fireflies. ", "Catches thieves and fireflies. ", "Catches thieves and fireflies. "));
			Rows.Add (new G2UDeathMessagesRow("Spider_04", "Not in the face! Not in the face!", "可别往它脸上飞！", "Not in the face! Not in the face!", "Not in the face! Not in the face!", "Not in the face! Not in the face!", "Not in the face! Not in the face!", "Not in the face! Not in the face!"));
			Rows.Add (new G2UDeathMessagesRow("Spider_05", "No radioactive blood in this one. ", "被它咬到可不能让你变成蜘蛛侠哦", "No radioactive blood in this one. ", "No radioactive blood in this one. ", "No radioactive blood in this one. ", "No radioactive blood in this one. ", "No radioactive blood in this one. "));
			Rows.Add (new G2UDeathMessagesRow("Spider_06", "Some spiders are helpful! Not these ones. ", "有些蜘蛛是益虫，但可不是这些！", "Some spiders are helpful! Not these ones. ", "Some spiders are helpful! Not these ones. ", "Some spiders are helpful! Not these ones. ", "Some spiders are helpful! Not these ones. ", "Some spiders are helpful! Not these ones. "));
			Rows.Add (new G2UDeathMessagesRow("Spider_07", "Should have killed it with fire. ", "啊蜘蛛！早应该一把火把它烧掉", "Should have killed it with fire. ", "Should have killed it with fire. ", "Should have killed it with fire. ", "Should have killed it with fire. ", "Should have killed it with fire. "));
			Rows.Add (new G2UDeathMessagesRow("Web_01", "Get awesomer by dodging gossamer.", "不断躲开蛛丝，你会变得越来越棒", "Get awesomer by dodging gossamer.", "Get awesomer by dodging gossamer.", "Get awesomer by dodging gossamer.", "Get awesomer by dodging gossamer.", "Get awesomer by dodging gossamer."));
			Rows.Add (new G2UDeathMessagesRow("Web_02", "The web can be a dangerous place. ", "蜘蛛网可是个危险之地", "The web can be a dangerous place. ", "The web can be a dangerous place. ", "The web can be a dangerous place. ", "The web can be a dangerous place. ", "The web can be a dangerous place. "));
			Rows.Add (new G2UDeathMessagesRow("Web_03", "All wrapped up and nowhere to go.", "把你包起来让你无路可走", "All wrapped up and nowhere to go.", "All wrapped up and nowhere to go.", "All wrapped up and nowhere to go.", "All wrapped up and nowhere to go.", "All wrapped up and nowhere to go."));
			Rows.Add (new G2UDeathMessagesRow("Web_04", "Watch out, webhead. ", "小心！真是个网虫...", "Watch out, webhead. ", "Watch out, webhead. ", "Watch out, webhead. ", "Watch out, webhead. ", "Watch out, webhead. "));
			Rows.Add (new G2UDeathMessagesRow("Web_05", "A sticky situation.", "真是个纠结的处境...", "A sticky situation.", "A sticky situation.", "A sticky situation.", "A sticky situation.", "A sticky situation."));
			Rows.Add (new G2UDeathMessagesRow("Web_06", "The snag is real. ", "这圈套看来是真的...", "The snag is real. ", "The snag is real. ", "The snag is real. ", "The snag is real. ", "The snag is real. "));
			Rows.Add (new G2UDeathMessagesRow("Spikes_00", "Ouch.", "哎呦！", "Ouch.", "Ouch.", "Ouch.", "Ouch.", "Ouch."));
			Rows.Add (new G2UDeathMessagesRow("Spikes_01", "Looking sharp.", "看来很锋利哦", "Looking sharp.", "Looking sharp.", "Looking sharp.", "Looking sharp.", "Looking sharp."));
			Rows.Add (new G2UDeathMessagesRow("Spikes_02", "Hope you got the point!", "但愿你能搞懂如何躲避...", "Hope you got the point!", "Hope you got the point!", "Hope you got the point!", "Hope you got the point!", "Hope you got the point!"));
			Rows.Add (new G2UDeathMessagesRow("Spikes_03", "Got the wrong end of the stick.", "你被扎到啦！", "Got the wrong end of the stick.", "Got the wrong end of the stick.", "Got the wrong end of the stick.", "Got the wrong end of the stick.", "Got the wrong end of the stick."));
			Rows.Add (new G2UDeathMessagesRow("Spikes_04", "It struck you with the pointy end. ", "它会用刺扎你哦", "It struck you with the pointy end. ", "It struck you with the pointy end. ", "It struck you with the pointy end. ", "It struck you with the pointy end. ", "It struck you with the pointy end. "));
			Rows.Add (new G2UDeathMessagesRow("Lava_00", "You got burned. ", "你被烧到啦！", "You got burned. ", "You got burned. ", "You got burned. ", "You got burned. ", "You got burned. "));
			Rows.Add (new G2UDeathMessagesRow("Lava_01", "Sick burn.", "烧得漂亮...", "Sick burn.", "Sick burn.", "Sick burn.", "Sick burn.", "Sick burn."));
			Rows.Add (new G2UDeathMessagesRow("Lava_02", "Feel the lava. ", "感受熔岩的灼热吧...", "Feel the lava. ", "Feel the lava. ", "Feel the lava. ", "Feel the lava. ", "Feel the lava. "));
			Rows.Add (new G2UDeathMessagesRow("Lava_03", "Lava cake! Except, the cake is a lie. ", "熔岩蛋糕好吃，但这可不是蛋糕...", "Lava cake! Except, the cake is a lie. ", "Lava cake! Except, the cake is a lie. ", "Lava cake! Except, the cake is a lie. ", "Lava cake! Except, the cake is a lie. ", "Lava cake! Except, the cake is a lie. "));
			Rows.Add (new G2UDeathMessagesRow("Lava_04", "It burns! ", "它会烧到你的！", "It burns! ", "It burns! ", "It burns! ", "It burns! ", "It burns! "));
			Rows.Add (new G2UDeathMessagesRow("Lava_05", "Is it hot in here? Or is it just me?", "这里热么？还是因为我太火爆了呢？", "Is it hot in here? Or is it just me?", "Is it hot in here? Or is it just me?", "Is it hot in here? Or is it just me?", "Is it hot in here? Or is it just me?", "Is it hot in here? Or is it just me?"));
			Rows.Add (new G2UDeathMessagesRow("Lava_06", "You are so hot right now. ", "你现在看起来很火爆哟", "You are so hot right now. ", "You are so hot right now. ", "You are so hot right now. ", "You are so hot right now. ", "You are so hot right now. "));
			// Trailing spaces inside strings such as these are part of the stored text and are
			// returned unchanged.
			Rows.Add (new G2UDeathMessagesRow("WrongWay_00", "Don't fly backwards. Always go forward. ", "不要往回飞，一定要勇往直前！", "Don't fly backwards. Always go forward. ", "Don't fly backwards. Always go forward. ", "Don't fly backwards. Always go forward. ", "Don't fly backwards. Always go forward. ", "Don't fly backwards. Always go forward. "));
			Rows.Add (new G2UDeathMessagesRow("Starve_01", "Always go towards the Light! ", "一定要向着光的方向飞！", "Always go towards the Light! ", "Always go towards the Light! ", "Always go towards the Light! ", "Always go towards the Light! ", "Always go towards the Light! "));
			// In the Starve rows, the first two text columns contain embedded \n line breaks,
			// while the later columns hold the same English on a single line.
			Rows.Add (new G2UDeathMessagesRow("Starve_02", "Fireball through obstacles \nto get more Light!", "向障碍物扔火球\n来获得更多的光！", "Fireball through obstacles to get more Light!", "Fireball through obstacles to get more Light!", "Fireball through obstacles to get more Light!", "Fireball through obstacles to get more Light!", "Fireball through obstacles to get more Light!"));
			Rows.Add (new G2UDeathMessagesRow("Starve_03", "Use the Sparks! \nDo or Do Not,There is no Try.", "记得使用星火币！\n用或不用，没时间犹豫！", "Use the Sparks! Do or Do Not, There is no Try.", "Use the Sparks! Do or Do Not, There is no Try.", "Use the Sparks! Do or Do Not, There is no Try.", "Use the Sparks! Do or Do Not, There is no Try.", "Use the Sparks! Do or Do Not, There is no Try."));
			Rows.Add (new G2UDeathMessagesRow("Starve_04", "Light up your Life \nby Collecting Sparks!", "通过收集星火币\n来点亮你的生命值！", "Light up your Life by Collecting Sparks!", "Light up your Life by Collecting Sparks!", "Light up your Life by Collecting Sparks!", "Light up your Life by Collecting Sparks!", "Light up your Life by Collecting Sparks!"));
			Rows.Add (new G2UDeathMessagesRow("Starve_05", "Light = Life!...It almost rhymes.", "有光就有生命！简直是一句诗...", "Light = Life!...It almost rhymes.", "Light = Life!...It almost rhymes.", "Light = Life!...It almost rhymes.", "Light = Life!...It almost rhymes.", "Light = Life!...It almost rhymes."));
			Rows.Add (new G2UDeathMessagesRow("Starve_06", "Destroy a bitey or spider\n to collect more Light!", "消灭一个食人花或蜘蛛\n来收集更多的光！", "Destroy a bitey or spider to collect more Light!", "Destroy a bitey or spider to collect more Light!", "Destroy a bitey or spider to collect more Light!", "Destroy a bitey or spider to collect more Light!", "Destroy a bitey or spider to collect more Light!"));
			Rows.Add (new G2UDeathMessagesRow("Starve_07", "Watch that Light meter! \nIf it runs out, you're toast!", "别忘了瞧一下的生命值！\n如果光用尽了，你就失败了！", "Watch that Light meter! If it runs out, you're toast!", "Watch that Light meter! If it runs out, you're toast!", "Watch that Light meter! If it runs out, you're toast!", "Watch that Light meter! If it runs out, you're toast!", "Watch that Light meter! If it runs out, you're toast!"));
			// This is the last Add, at index 40, matching Starve_08, the highest enum value.
			Rows.Add (new G2UDeathMessagesRow("Starve_08", "Don't black out! Collect more Light!", "不要暗下去！去收集更多的光！", "Don't black out! Collect more Light!", "Don't black out! Collect more Light!", "Don't black out! Collect more Light!", "Don't black out! Collect more Light!", "Don't black out! Collect more Light!"));
		}
		
		/// <summary>
		/// Looks up a row by the enum member's name and returns it through the IGoogle2uRow
		/// interface. Enum.Parse is case-sensitive here, so "bitey_00" does not match Bitey_00.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString) {

			IGoogle2uRow tmp = null;
			try {
				// Parse gives the enum value, and its integer is the index: "Lava_02" gives 27,
				// the 28th row added. A numeric string such as "5" also parses, to value 5, and
				// reaches Rows[5].
				tmp = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];

			} catch (System.ArgumentException) {
				// Catches ArgumentException and its subclasses. An unknown name, a null string
				// (ArgumentNullException) and a numeric string beyond the list
				// (ArgumentOutOfRangeException from the indexer) all end here, are logged, and
				// leave tmp null.
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			// A null result means the lookup failed, so callers must check for it before using the
			// row.
			return tmp;
		}

		/// <summary>
		/// Enum-typed overload of the same lookup. It skips parsing and indexes Rows by the enum's
		/// integer value directly, so rowIds.Spikes_03 gives Rows[23].
		/// </summary>
		public IGoogle2uRow GetGenRow(rowIds in_RowID) {

			IGoogle2uRow tmp = null;
			try {
				// The result is correct only while Rows still holds its entries in enum order. It
				// is the same row object that GetRow(rowIds) returns, typed here as the interface.
				tmp = Rows[(int)in_RowID];

			} catch (System.Collections.Generic.KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tmp;
		}

		/// <summary>
		/// Performs the same lookup as the enum-typed GetGenRow but returns the concrete row type,
		/// so callers can reach its columns without a cast.
		/// </summary>
		public G2UDeathMessagesRow GetRow(rowIds in_RowID) {

			G2UDeathMessagesRow tmp = null;
			try {
				// For example, rowIds.WrongWay_00 has value 32 and returns the single WrongWay
				// row.
				tmp = Rows[(int)in_RowID];

			} catch (System.Collections.Generic.KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tmp;
		}

		/// <summary>
		/// Concrete-typed twin of the string GetGenRow, with the same parsing and the same
		/// handling, so a bad name logs an error and returns null.
		/// </summary>
		public G2UDeathMessagesRow GetRow(string in_RowString) {

			G2UDeathMessagesRow tmp = null;
			try {
				// For example, "Starve_08" parses to 40, the last row in the list.
				tmp = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];

			} catch (System.ArgumentException) {
				// As in GetGenRow(string), ArgumentNullException and ArgumentOutOfRangeException
				// derive from ArgumentException, so null and out-of-range numeric strings are also
				// logged here rather than thrown.
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return tmp;
		}
	}

}
