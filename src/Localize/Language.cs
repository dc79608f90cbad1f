// The languages of the game's texts; the other spellings of En that the scripts use stand for the same language.
public enum Language {
	En = 0,
	Cn = 1,
	English = En,
	Eng = En,
	UK = En,
	Us = En
}
