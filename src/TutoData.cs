/// <summary>
/// Tutorial progress steps as ordered numbers, so code can compare a saved progress against them.
/// PlayerAction, for one, holds off strolls while progress is at most WAIT_QUEST_TOUCH (40). END,
/// at 999, is above every other step.
/// </summary>
public class TutoData {
	public class TutoStage {
		public const int FIRST_MOB_CONTACT = 5;
		public const int WAIT_TOUCH_MOB = 6;
		public const int FIRST_MOB_CRUSH = 20;
		public const int TUTO_LV_INIT = 21;
		public const int FIRST_MOB_CRUSH_END = 30;
		public const int SOLDER_CONTACT = 31;
		public const int SOLDER_CRUSH = 32;
		public const int SOLDER_CRUSH_END = 33;
		public const int WAIT_QUEST_TOUCH = 40;
		public const int WAIT_CRUSH_MOB = 41;
		public const int WAIT_CRUSH_MOB_SUC = 42;
		public const int ITEM_END = 50;
		public const int WAIT_ITEM_TOUCH = 51;
		public const int LV_MAX = 60;
		public const int WAIT_READ = 61;
		public const int OPEN_GACHA = 70;
		public const int OPEN_GACHA_END = 71;
		public const int CHAT_END = 80;
		public const int WAIT_GACHA_TOUCH = 81;
		public const int END_GACHA = 90;
		public const int END = 999;
	}
}
