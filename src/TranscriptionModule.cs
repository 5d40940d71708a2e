/*
 * Declares an empty IModule implementation that adds no members of its own.
 */
using ServiceRegister;

namespace CYVITIX.Transcription.Contract;

public class TranscriptionModule : IModule
{
}
