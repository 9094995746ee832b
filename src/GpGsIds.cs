/// <summary>
/// Groups thirteen achievement identifiers as string constants, each value being ACHIEVEMENT_ID_
/// followed by the uppercase form of the field name after its achievement_ prefix. As const fields,
/// their values are copied into calling code at compile time, so changing one means rebuilding
/// every assembly that reads it. Only the strings live here.
/// </summary>
public static class GpGsIds
{
	public const string achievement_spirits_congruence = "ACHIEVEMENT_ID_SPIRITS_CONGRUENCE";
	public const string achievement_mahjong_guru = "ACHIEVEMENT_ID_MAHJONG_GURU";
	public const string achievement_spirit_of_dissolution = "ACHIEVEMENT_ID_SPIRIT_OF_DISSOLUTION";
	public const string achievement_the_beginning = "ACHIEVEMENT_ID_THE_BEGINNING";
	public const string achievement_unlocking_the_secret = "ACHIEVEMENT_ID_UNLOCKING_THE_SECRET";
	public const string achievement_multimatch_master = "ACHIEVEMENT_ID_MULTIMATCH_MASTER";
	public const string achievement_spirit_of_persistence = "ACHIEVEMENT_ID_SPIRIT_OF_PERSISTENCE";
	public const string achievement_mahjong_talent = "ACHIEVEMENT_ID_MAHJONG_TALENT";
	public const string achievement_mahjong_expert = "ACHIEVEMENT_ID_MAHJONG_EXPERT";
	public const string achievement_spirit_of_destruction = "ACHIEVEMENT_ID_SPIRIT_OF_DESTRUCTION";
	public const string achievement_mahjong_master = "ACHIEVEMENT_ID_MAHJONG_MASTER";
	public const string achievement_spirit_of_change = "ACHIEVEMENT_ID_SPIRIT_OF_CHANGE";
	public const string achievement_speedmatch_master = "ACHIEVEMENT_ID_SPEEDMATCH_MASTER";
}
