/*
 * Adds no members of its own; all behaviour is inherited from AudioBehavior.
 */
using Fabric;

public class AutoPauseResumeSound : AudioBehavior
{
}
