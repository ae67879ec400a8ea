/*
 * Lists named transition values; no member has an explicit number, so each takes its position from
 * 0 upward.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
    public enum Transitions
    {
        /// <summary>
        /// As the first member, showDestExecDest is 0 and the default of an unassigned Transitions.
        /// </summary>
        showDestExecDest,
        showDestNew,
        showDestExecInteractive,
        createDestCancel,
        createDestSave,
        editDestCancel,
        editDestSave,
        sendEmailCancel,
        sendEmailSend,
        showTermsOfUse,
        termsOfUseCancel,
        termsOfUseSave,
        cdFlowCancel,
        cdFlowShow,
        webBrowserBack,
        webBrowserNext,
        webBrowserCancel,
        ServiceInfo,
        ServiceInfoNext,
        ServiceInfoCancel,
        DirectEntryServiceCtrlArea,
        ExecServiceCtrlArea,
        CreateShortcutCtrlArea,
        CDFlowCtrlArea,
        TOSCtrlArea,
        AllServicesCtrlArea,
        goOnlineBack,
        goOnlineNext,
        goOnlineCancel,
        welcomeGoOnlineNext,
        welcomeGoOnlineCancel,
        connectingNext,
        connectingCancel,
        loadingNext,
        /// <summary>
        /// loadingCancel is last, at 34; inserting or reordering members shifts the numbers of all
        /// later ones.
        /// </summary>
        loadingCancel
    }
}
