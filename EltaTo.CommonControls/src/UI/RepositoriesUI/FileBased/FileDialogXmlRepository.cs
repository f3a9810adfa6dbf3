/*
 * Implements IRepository<T> by letting the user pick an XML file in a save or open dialog and
 * handing that path to an XmlFullReader<T>, which serializes or deserializes the item. An instance
 * is built with Create and then configured through chained setters for the filter, message
 * service, dialog title, saved message, cancel result and progress reporter. Save hides the
 * progress reporter while its dialog is open. It shows a confirmation message only after a
 * successful write.
 */
using EltaTo.CommonControls.UI.DialogService;
using EltaTo.CommonControls.UI.Progress;
using EltaTo.Repository.Data.Xml.Implemantations;
using EltaTo.Repository.Repositories;
using EltaTo.Repository.Repositories.Interfaces;
using Microsoft.Win32;
using System;
using DialogResult = EltaTo.CommonControls.UI.DialogService.MessageDialogResult;

namespace EltaTo.CommonControls.UI.RepositoriesUI.FileBased;

public class FileDialogXmlRepository<T> : IRepository<T> where T : class
{
    private string _fileFilter;
    private Func<string, XmlFullReader<T>> _xmlReaderFactory;
    private IMessageDialogService _messageDialogService;
    private string _messageDialogServiceTitle;
    private string _savedMessage = string.Empty;
    private T _onCancelSelectionResult;
    private AccessType _accessMode = AccessType.ReadWrite;
    private IProgressReportService _progressReporter;

    /// <summary>
    /// Private, so Create is the only way to build an instance; a null filter becomes the XML-only
    /// filter, and a default MessageDialogService is created.
    /// </summary>
    private FileDialogXmlRepository(string fileFilter)
    {
        _fileFilter = fileFilter ?? "XML Files (*.xml)|*.xml";
        _messageDialogService = new MessageDialogService();
    }

    /// <summary>
    /// Sets the reader factory that every instance depends on, so _xmlReaderFactory is never null
    /// in Save or Load.
    /// </summary>
    public static FileDialogXmlRepository<T> Create()
    {
        return new FileDialogXmlRepository<T>(null)
                    .SetXmlReaderFactory(XmlFullReader<T>.Create);
    }

    /// <summary>
    /// There is no null fallback here, unlike in the constructor.
    /// </summary>
    public FileDialogXmlRepository<T> SetFilter(string fileFilter)
    {
        _fileFilter = fileFilter;
        return this;
    }
    private FileDialogXmlRepository<T> SetXmlReaderFactory(Func<string, XmlFullReader<T>> factory)
    {
        _xmlReaderFactory = factory;
        return this;
    }

    public FileDialogXmlRepository<T> SetMessageDialogService(IMessageDialogService messageService)
    {
        // Passing null restores a new default MessageDialogService.
        _messageDialogService = messageService ?? new MessageDialogService();
        return this;
    }

    public FileDialogXmlRepository<T> SetMessageDialogServiceTitle(string title)
    {
        _messageDialogServiceTitle = title;
        return this;
    }

    public FileDialogXmlRepository<T> SetSavedMessage(string message)
    {
        _savedMessage = message;
        return this;
    }

    public FileDialogXmlRepository<T> SetOnCancelSelectionReturnObject(T result)
    {
        _onCancelSelectionResult = result;
        return this;
    }
    /// <summary>
    /// Returns void, so it cannot be chained; the mode is stored and returned but not consulted by
    /// Save or Load in this class.
    /// </summary>
    public void SetAccessMode(AccessType mode) => _accessMode = mode;

    public AccessType GetAccessMode() => _accessMode;

    public FileDialogXmlRepository<T> SetProgressReportService(IProgressReportService progressReporter)
    {
        _progressReporter = progressReporter;
        return this;
    }

    public bool Save(T item)
    {
        var saveDlg = new SaveFileDialog
        {
            DefaultExt = "xml",
            Filter = _fileFilter,
        };

        _progressReporter?.Hide();
        // ShowDialog returns bool?, so both false and null count as cancel; in that case the
        // reporter stays hidden.
        if (saveDlg.ShowDialog() != true)
            return false;
        _progressReporter?.Show(false);

        var result = _xmlReaderFactory(saveDlg.FileName).SerializeItem(item);

        // The confirmation needs both a true result and non-blank text, so with the default empty
        // message no dialog appears.
        if (result && !string.IsNullOrWhiteSpace(_savedMessage))
        {
            _messageDialogService.ShowOkDialog(
                _messageDialogServiceTitle, _savedMessage);
        }

        return result;
    }

    public T Load()
    {
        var opnDlg = new OpenFileDialog
        {
            Filter = _fileFilter
        };

        // On cancel, the value from SetOnCancelSelectionReturnObject is returned, or null if that
        // was never set.
        if (opnDlg.ShowDialog() != true)
            return _onCancelSelectionResult;

        return _xmlReaderFactory(opnDlg.FileName).DeserializeItem();
    }

    public bool Delete()
    {
        return false;
    }
}
