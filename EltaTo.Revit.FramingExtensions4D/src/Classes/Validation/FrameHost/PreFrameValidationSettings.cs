/*
 * Stores and loads the pre-framing validation settings as an XML file in a common tool folder. Get
 * tries the user file first, then a Settings.xml in the metric or imperial component library, and
 * finally builds hard-coded defaults. Persist writes back to the user file, which is the first
 * place Get looks next time.
 */
using System.IO ;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils ;
using EltaTo.Utilities ;
using EltaTo.Utilities.AppDomainUtils ;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
  public class PreFrameValidationSettings
  {
    public FrameHostValidationSettings HostSettings { get ; set; } = new FrameHostValidationSettings() ;
    public FrameOpeningValidationSettings OpeningSettings { get ; set ; } = new FrameOpeningValidationSettings() ;
  }

  public static class PreFrameValidationSettingsHelper
  {
    /// <summary>
    /// Write failures are swallowed, so a run continues with the in-memory settings even when they
    /// could not be saved.
    /// </summary>
    public static void Persist( this PreFrameValidationSettings settings )
    {
      try
      {
        ApplicationData.SerializeXmlWithPath( settings , GetFullPath() ) ;
      }
      catch
      {
      }
    }

    public static PreFrameValidationSettings Get()
    {
      PreFrameValidationSettings returnValue = null ;

      try
      {
        returnValue = ApplicationData.DeserializeXmlFromPath( typeof( PreFrameValidationSettings ) , GetFullPath() ) as PreFrameValidationSettings ;
      }
      catch
      {
      }

      if ( returnValue == null )
      {
        // Reached when the user file is missing, unreadable, or holds something other than a
        // PreFrameValidationSettings; unlike the first read, an exception here is not caught.
        returnValue = ApplicationData.DeserializeXmlFromPath( typeof( PreFrameValidationSettings ) , Path.Combine( ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial() , "Validation Configurations" , "Settings.xml" ) ) as PreFrameValidationSettings ;
        if ( returnValue == null )
        {
          // Last-resort defaults; any value not set here keeps its property initializer, so the
          // material check stays enabled and the host filter starts empty.
          returnValue = new PreFrameValidationSettings
                        {
                          HostSettings = new FrameHostValidationSettings
                                         {
                                           HostMustBeRectangleProfile = true ,
                                           MaximalWallHeight = 14.435695538057743
                                         } ,
                          OpeningSettings = new FrameOpeningValidationSettings
                                            {
                                              MaximalOpeningWidth = 8.202099737532809 ,
                                              MaximalOpeningHeight = 11.811023622047244 ,
                                              MinimalOpeningHeaderHeight = 0.7217847769028871 ,
                                              MinimalGapBetweenOpenings = 0.7283464566929134 ,
                                              MinimalOpeningGapAtInnerCorner = 0.27887139107611547
                                            }
                        } ;
        }
      }

      return returnValue ;
    }

    /// <summary>
    /// Creates the Validation Configurations folder as a side effect, so both reading and writing
    /// make sure it exists before the path is used.
    /// </summary>
    private static string GetFullPath()
    {
      var sFolder = Path.Combine( ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder() , "Validation Configurations" ) ;
      sFolder.CreateDirectory() ;
      return Path.Combine( sFolder , "Settings.xml" ) ;
    }
  }
}
