/*
 * Keeps a ProtectionAttachment along with its CurrentState read at construction; CapturedState
 * returns that stored value rather than reading the attachment again.
 */
using Fentera;

public class StimulusProtection : Stimulus {
  private ProtectionAttachment m_attachment = null;
  private ProtectionAttachment.State m_capturedState;

  public StimulusProtection(ProtectionAttachment a_attachment) {
    m_attachment = a_attachment;
    // a_attachment must not be null, since its state is read here.
    m_capturedState = a_attachment.CurrentState;
  }

  public ProtectionAttachment Attachment {
    get { return m_attachment; }
  }

  public ProtectionAttachment.State CapturedState {
    get { return m_capturedState; }
  }
}
