/*
 * Builds the WinForms controls for one image tile: a white 180 by 180 outer panel that holds an
 * inner panel containing a centred picture box, with a single-line caption text box below it. Each
 * tile keeps its file name and a send flag next to its controls. SubTrayImageList gathers tiles in
 * a typed wrapper over CollectionBase.
 */
using System.Collections;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using IXVEVO.CUE.Skinning.OneVoiceSkin;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using Panel = IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel;
using PictureBox = IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox;
using TextBox = IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox;


namespace IXVEVO.CUE.Gallery.InstantShare {
        public class SubTrayImage
        {
            /// <summary>
            /// MaxLength caps the caption at 70 characters for text the user types; all the layout
            /// values below are in pixels.
            /// </summary>
            private int iMaxLengthForCaption     =       70;
            private int iOuterPanelHeight        =   180;
            private int iOuterPanelWidth         =   180;
            private int iInnerPanelWidth         =   180;
            /// <summary>
            /// The inner panel covers y 0 to 159 and the caption starts at y 160, so the 15-pixel
            /// caption ends at y 175, leaving 5 pixels of the 180-pixel outer panel below it.
            /// </summary>
            private int iInnerPanelHeight        =   160;
            private int iInnerPanelX             =     0;
            private int iInnerPanelY             =     0;
            private int ilblImageNameX           =     0;
            private int ilblImageNameY           =   160;
            private int ilblImageNameHeight      =    15;
            private int ilblImageNameWidth       =   180;

            public Panel outerPanel;
            public Panel innerPanel;
            public PictureBox picImage;
            public TextBox lblImageName;
            public string fileName;
            public bool IsItValidToSend;

            public SubTrayImage()
            {
                outerPanel = new Panel();
                //Control Style sets

                outerPanel.Size = new System.Drawing.Size(
                    iOuterPanelWidth,
                    iOuterPanelHeight);
                outerPanel.BackColor = Skin.GetColor("White");

                picImage = new PictureBox();
                lblImageName = new TextBox();
                innerPanel = new Panel();

                innerPanel.Size = new System.Drawing.Size(
                    iInnerPanelWidth,
                    iInnerPanelHeight);
                innerPanel.Location = new System.Drawing.Point(
                    iInnerPanelX,
                    iInnerPanelY);


                lblImageName.Location = new System.Drawing.Point(
                    ilblImageNameX,
                    ilblImageNameY);

                lblImageName.Size = new System.Drawing.Size(
                    ilblImageNameWidth,
                    ilblImageNameHeight);
                lblImageName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                lblImageName.MaxLength = iMaxLengthForCaption;
                lblImageName.ForeColor = Skin.GetColor("Grey9");

                // CenterImage draws the image unscaled, centred in the picture box and clipped at
                // its edges.
                picImage.SizeMode = PictureBoxSizeMode.CenterImage;

                // The caption font is built from the session singleton's _LOCFont and keeps its
                // family and size while switching the style to italic.
                SessionObject l_SOobj = SessionObject.Instance();
                lblImageName.Font = new System.Drawing.Font(l_SOobj._LOCFont, System.Drawing.FontStyle.Italic);

                innerPanel.Controls.Add(picImage);

                outerPanel.Controls.Add(innerPanel);
                outerPanel.Controls.Add(lblImageName);

                fileName = "";
                IsItValidToSend = true;
            }
        }

#region SubTrayImageList

        public class SubTrayImageList : CollectionBase
        {
            public void Add(SubTrayImage img)
            {
                this.List.Add(img);
            }

            public SubTrayImage this[int index]
            {
                get	
                {
                    // Casts the stored item back to SubTrayImage and throws
                    // ArgumentOutOfRangeException for an index outside 0 to Count minus 1.
                    return (SubTrayImage)this.List[index];
                }
            }
        }
#endregion
}
