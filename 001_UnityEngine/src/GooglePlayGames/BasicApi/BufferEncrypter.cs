/*
 * Declares a callback that takes a boolean and a byte array and returns bytes.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
