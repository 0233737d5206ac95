/*
 * Declares the dialog contract that a host calls to show each dialog in the program. Every Show
 * method opens one dialog and takes its inputs as parameters. Most return an int result code, and
 * the ref string and bool arrays let the implementation fill in or replace the data it hands back.
 * The GUID gives the interface a fixed identity for COM callers.
 */
using System;
using System.Runtime.InteropServices;

namespace DotNetDialogs
{
    /// <summary>
    /// The GUID must stay the same, because COM clients bind to the interface by this value.
    /// </summary>
    [GuidAttribute("EEC5A6FD-DBB9-48A3-9AF3-76A5A9829C0C")]
    public interface ISessionWizard
    {
        [MTAThread]
        void WindowZOrder();

        [MTAThread]
        void InitDlg(int uForm,
                     ref string[] parameters);

        [MTAThread]
        int ShowLoginDlg(ref string[] credentials);

        [MTAThread]
        int ShowRegistrationDlg(ref string[] userData);

        [MTAThread]
        int ShowLicenseSummaryDlg(ref string[] sessionData);

        [MTAThread]
        int ShowAddVoteDlg(ref string[] answers,
                            ref bool[] correctIndices,
                            bool showonlycorrectanswers);

        [MTAThread]
        int ShowAddVoteOptionsDlg(ref string[] options,
                                  ref bool[] correctAnswers,
                                  bool showGobackBtn,
                                  string supportedLanguages);

        [MTAThread]
        int ShowAddMessageDlg(ref string[] options,
                              bool showonlycorrectanswers);

        [MTAThread]
        int ShowAddMessageOptionsDlg(ref string[] options,
                                     bool showGobackBtn,
                                     string supportedLanguages);

        [MTAThread]
        int ShowStopSessionMsgBox();

        [MTAThread]
        int ShowQuestionMsgBox(ref string[] msg);

        [MTAThread]
        int ShowOKMsgBox(ref string[] msg);

        [MTAThread]
        int ShowSelectLanguageForm(string supportedLanguages);

        [MTAThread]
        int ShowSplitSessionMsgBox();

        [MTAThread]
        int ShowUserFeedback(ref string[] feedback);

        [MTAThread]
        int ShowExperienceUserFeedback(ref string[] feedback);

        [MTAThread]
        int ShowStartSlideShowForm(ref int[] dontshowagain);

        [MTAThread]
        int ShowFreeOrAdvancedForm(ref string[] benefits);

        [MTAThread]
        int ShowClearResultsForm();

        [MTAThread]
        int ShowResultStyleChangedForm();

        [MTAThread]
        int ShowEditPresentationForm(string supportedLanguages, ref string[] options);

        [MTAThread]
        int ShowVersionUpdateBox(ref string[] msg);

        [MTAThread]
        int ShowSoftwareUpdateForm(ref string[] msg);

        [MTAThread]
        void ShowProgressBar();

        [MTAThread]
        void StopProgressBar();

        /// <summary>
        /// The interface sets no range on progress.
        /// </summary>
        [MTAThread]
        void SetProgress(int progress);
    };
}
