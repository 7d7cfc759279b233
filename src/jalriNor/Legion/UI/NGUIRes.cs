namespace jalriNor.Legion.UI
{
	public static class NGUIRes
	{
		/// <summary>
		/// spriteRef is "atlas.sprite" (e.g. "UI/2_all_01.frame_mission_01"); the sprite is the part after the last '.'.
		/// </summary>
		public static void SetSprite(UISprite sprite, string spriteRef)
		{
			sprite.spriteName = spriteRef.Substring(spriteRef.LastIndexOf('.') + 1);
		}
	}
}
