/// <summary>
/// Form of an emoji: a face, a text bubble or a picture.
/// </summary>
public enum EmojiType
{
    Emoji,
    Text,
    Image
}
