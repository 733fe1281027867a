// The base class of JalmelinController: the HALCON procedures that the controller calls, written
// in HDevelop-export style on HOperatorSet.
using System;
using System.Collections.Generic;
using HalconDotNet;
using ImageVariableClass;

namespace ImageControClass
{
    public partial class ImageControCs
    {
        // display, drawing, regions, images
        // A message in a colour the window does not know is not shown.
        public void disp_message(HWindow hv_WindowHandle, HTuple hv_String, HTuple hv_CoordSystem, HTuple hv_Row, HTuple hv_Column, HTuple hv_Color, HTuple hv_Box)
        {
            // An HOperatorException raised by DispText is swallowed, so a failed text output does
            // not abort the caller's drawing sequence.
            try
            {
                // hv_Box is passed as the value of the "box" parameter, so callers pass "true" to
                // draw a background box behind the text or "false" for bare text.
                HOperatorSet.DispText(hv_WindowHandle, hv_String, hv_CoordSystem, hv_Row, hv_Column, hv_Color, "box", hv_Box);
            }
            catch (HOperatorException)
            {
            }
        }

        /// <summary>
        /// Outlines the region in hv_Color and writes hv_Message at the upper-left corner of its
        /// bounding box in image coordinates. For example, a region spanning rows 100 to 200 and
        /// columns 50 to 80 gets its label at (100, 50).
        /// </summary>
        public void Disp_rectangle1N1(HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Color, HTuple hv_Message)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            HOperatorSet.SetColor(hv_WindowHandle, hv_Color);
            // Draw mode and colour are window state, so they remain in force for every later
            // display on this window until something resets them.
            HOperatorSet.SetDraw(hv_WindowHandle, "margin");
            HOperatorSet.DispObj(ho_Region, hv_WindowHandle);
            // Only the upper-left corner of the axis-parallel bounding box is used, to anchor the
            // label.
            HOperatorSet.SmallestRectangle1(ho_Region, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            disp_message(hv_WindowHandle, hv_Message, "image", hv_Row1, hv_Column1, hv_Color, "false");
        }

        /// <summary>
        /// Delegates entirely to Disp_rectangle1N1, so both methods draw the same thing.
        /// </summary>
        public void Disp_rectangle1N4(HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Color, HTuple hv_Message)
        {
            Disp_rectangle1N1(hv_WindowHandle, ho_Region, hv_Color, hv_Message);
        }

        /// <summary>
        /// Shows the whole image scaled to the window by first setting the visible part to the full
        /// image size.
        /// </summary>
        public void DispImage(HWindow hv_WindowHandle, HObject ho_Object)
        {
            HTuple hv_Width, hv_Height;
            HOperatorSet.GetImageSize(ho_Object, out hv_Width, out hv_Height);
            // SetPart takes the last row and column inclusively, hence the -1: a 640 x 480 image
            // gives the part (0, 0) to (479, 639).
            HOperatorSet.SetPart(hv_WindowHandle, 0, 0, hv_Height - 1, hv_Width - 1);
            HOperatorSet.DispObj(ho_Object, hv_WindowHandle);
        }

        /// <summary>
        /// Unlike DispImage, this does not reset the visible part, so the object appears in
        /// whatever coordinate frame the window currently shows.
        /// </summary>
        public void disPplay(HWindow hv_WindowHandle, HObject ho_Object)
        {
            HOperatorSet.DispObj(ho_Object, hv_WindowHandle);
        }

        /// <summary>
        /// The image is shown first so the verdict text lies on top of it, at window coordinates
        /// (12, 12), whatever the zoom.
        /// </summary>
        public void Test_display_OK_NG(HWindow hv_WindowHandle, HObject ho_Image, bool Test_OK_NG)
        {
            DispImage(hv_WindowHandle, ho_Image);
            // A true flag is shown as a red "NG", a false flag as a green "OK".
            if (Test_OK_NG)
                disp_message(hv_WindowHandle, "NG", "window", 12, 12, "red", "true");
            else
                disp_message(hv_WindowHandle, "OK", "window", 12, 12, "green", "true");
        }

        /// <summary>
        /// Captures the window as it is shown, with all overlays, and writes that capture to a file
        /// using 0 as the fill value.
        /// </summary>
        public void Write_Window_Image(HWindow hv_WindowHandle, HTuple hv_Format, HTuple hv_FileName)
        {
            HObject ho_Image;
            HOperatorSet.DumpWindowImage(out ho_Image, hv_WindowHandle);
            HOperatorSet.WriteImage(ho_Image, hv_Format, 0, hv_FileName);
            // The captured image is a local HALCON object, so it is released here once it has been
            // written.
            ho_Image.Dispose();
        }

        /// <summary>
        /// Chooses the format from the file extension, ignoring case: "part.JPG" gives "jpeg",
        /// ".tif" and ".tiff" give "tiff", and ".png" gives "png". Any other extension, or none,
        /// falls back to "bmp". hv_FileName must hold a string, because .S reads it as one.
        /// </summary>
        public void Save_Image(HObject ho_Image, HTuple hv_FileName)
        {
            // GetExtension returns something like ".JPG", which is turned into "jpg" here.
            string extension = System.IO.Path.GetExtension(hv_FileName.S).TrimStart('.').ToLowerInvariant();
            HTuple hv_Format = extension == "jpg" || extension == "jpeg" ? "jpeg" : extension == "tif" || extension == "tiff" ? "tiff"
                : extension == "png" ? "png" : "bmp";
            HOperatorSet.WriteImage(ho_Image, hv_Format, 0, hv_FileName);
        }

        /// <summary>
        /// The old duplicate is disposed before it is replaced, so the ref argument must hold an
        /// HObject (an empty one is fine) and not null.
        /// </summary>
        public void CopyImaget(HObject ho_Image, ref HObject ho_DupImage)
        {
            ho_DupImage.Dispose();
            // CopyImage copies the pixel data, so later changes to ho_Image do not reach the
            // duplicate.
            HOperatorSet.CopyImage(ho_Image, out ho_DupImage);
        }

        /// <summary>
        /// Sets HALCON's process-wide "width" system parameter, which is a global setting and not
        /// tied to any single image.
        /// </summary>
        public void SetSystemImageWidth(string Name, int Width)
        {
            HOperatorSet.SetSystem("width", Width);
        }

        /// <summary>
        /// Sets HALCON's process-wide "height" system parameter, the counterpart of
        /// SetSystemImageWidth.
        /// </summary>
        public void SetSystemImageHeight(string Name, int Height)
        {
            HOperatorSet.SetSystem("height", Height);
        }

        // An unknown colour name leaves the drawing object in its default colour.
        void set_drawing_object_look(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_DrawID, HTuple hv_Color, HTuple hv_LineWidth)
        {
            // Both settings share one try block, so if setting the colour fails, the line width is
            // not applied either.
            try
            {
                HOperatorSet.SetDrawingObjectParams(hv_DrawID, "color", hv_Color);
                HOperatorSet.SetDrawingObjectParams(hv_DrawID, "line_width", hv_LineWidth);
            }
            catch (HalconException)
            {
            }
            // The image is redrawn before attaching, so the interactive object appears over the
            // current image.
            HOperatorSet.DispObj(ho_Image, hv_WindowHandle);
            HOperatorSet.AttachDrawingObjectToWindow(hv_WindowHandle, hv_DrawID);
        }

        /// <summary>
        /// Returns the handle through hv_DrawID. The caller keeps it to read the geometry back with
        /// Get_drawing_object_rectangle1_user1 and to release it with Clear_drawing_object_user1.
        /// </summary>
        public void create_drawing_object_rectangle1_user1(HObject ho_Image, HWindow hv_WindowHandle, HTuple hv_Row1, HTuple hv_Column1, HTuple hv_Row2, HTuple hv_Column2, HTuple hv_Color, HTuple hv_LineWidth, ref HTuple hv_DrawID)
        {
            HOperatorSet.CreateDrawingObjectRectangle1(hv_Row1, hv_Column1, hv_Row2, hv_Column2, out hv_DrawID);
            set_drawing_object_look(hv_WindowHandle, ho_Image, hv_DrawID, hv_Color, hv_LineWidth);
        }

        /// <summary>
        /// The oriented counterpart: phi is in radians, as HALCON expects, and length1 and length2
        /// are half lengths.
        /// </summary>
        public void create_drawing_object_rectangle2_user1(HObject ho_Image, HWindow hv_WindowHandle, HTuple hv_Row, HTuple hv_Column, HTuple hv_Phi, HTuple hv_Length1, HTuple hv_Length2, HTuple hv_Color, HTuple hv_LineWidth, ref HTuple hv_DrawID)
        {
            HOperatorSet.CreateDrawingObjectRectangle2(hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2, out hv_DrawID);
            set_drawing_object_look(hv_WindowHandle, ho_Image, hv_DrawID, hv_Color, hv_LineWidth);
        }

        /// <summary>
        /// Copies the current corners of the drawing object into entry Select. Because mRectangle1
        /// is a class, the list element is updated in place. Select must be a valid index, or the
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public void Get_drawing_object_rectangle1_user1(HTuple hv_DrawID, int Select, ref List<mRectangle1> Rectangles)
        {
            HTuple hv_Values;
            // hv_Values comes back in the order the names are requested, which is what the indices
            // 0 to 3 below rely on.
            HOperatorSet.GetDrawingObjectParams(hv_DrawID, new HTuple("row1", "column1", "row2", "column2"), out hv_Values);
            Rectangles[Select].row1 = hv_Values[0];
            Rectangles[Select].column1 = hv_Values[1];
            Rectangles[Select].row2 = hv_Values[2];
            Rectangles[Select].column2 = hv_Values[3];
        }

        public void Get_drawing_object_rectangle2_user1(HTuple hv_DrawID, int Select, ref List<mRectangle2> Rectangles)
        {
            HTuple hv_Values;
            // The centre of the rectangle is stored in the row1 and column1 fields of mRectangle2.
            HOperatorSet.GetDrawingObjectParams(hv_DrawID, new HTuple("row", "column", "phi", "length1", "length2"), out hv_Values);
            Rectangles[Select].row1 = hv_Values[0];
            Rectangles[Select].column1 = hv_Values[1];
            Rectangles[Select].phi = hv_Values[2];
            Rectangles[Select].length1 = hv_Values[3];
            Rectangles[Select].length2 = hv_Values[4];
        }

        /// <summary>
        /// Frees the drawing object and resets the caller's handle to an empty tuple, so the freed
        /// ID is not kept.
        /// </summary>
        public void Clear_drawing_object_user1(ref HTuple hv_DrawID)
        {
            HOperatorSet.ClearDrawingObject(hv_DrawID);
            hv_DrawID = new HTuple();
        }

        /// <summary>
        /// Leaves the colour and the margin draw mode set on the window after it returns.
        /// </summary>
        void disp_region(HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Color)
        {
            HOperatorSet.SetColor(hv_WindowHandle, hv_Color);
            HOperatorSet.SetDraw(hv_WindowHandle, "margin");
            HOperatorSet.DispObj(ho_Region, hv_WindowHandle);
        }

        /// <summary>
        /// Rebuilds the region of entry Select from its stored corners, returns it through
        /// ho_Rectangle and outlines it in green.
        /// </summary>
        public void Rectangle1template(HWindow hv_WindowHandle, List<mRectangle1> Rectangles, int Select, ref HObject ho_Rectangle)
        {
            mRectangle1 rectangle = Rectangles[Select];
            HOperatorSet.GenRectangle1(out ho_Rectangle, rectangle.row1, rectangle.column1, rectangle.row2, rectangle.column2);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
        }

        /// <summary>
        /// hv_Rectangle1 holds row1, column1, row2 and column2 in that order. The label is anchored
        /// at the upper-left corner.
        /// </summary>
        public void Rectangle1template_D(HWindow hv_WindowHandle, HTuple hv_Rectangle1, HTuple hv_FontSize, HTuple hv_Message, ref HObject ho_Rectangle)
        {
            HOperatorSet.GenRectangle1(out ho_Rectangle, hv_Rectangle1[0], hv_Rectangle1[1], hv_Rectangle1[2], hv_Rectangle1[3]);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
            // A size of 16 gives the font string "-16-". The font stays set on the window
            // afterwards.
            HOperatorSet.SetFont(hv_WindowHandle, "-" + hv_FontSize + "-");
            disp_message(hv_WindowHandle, hv_Message, "image", hv_Rectangle1[0], hv_Rectangle1[1], "green", "false");
        }

        public void Rectangle2template(HWindow hv_WindowHandle, List<mRectangle2> Rectangles, int Select, ref HObject ho_Rectangle)
        {
            mRectangle2 rectangle = Rectangles[Select];
            HOperatorSet.GenRectangle2(out ho_Rectangle, rectangle.row1, rectangle.column1, rectangle.phi, rectangle.length1, rectangle.length2);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
        }

        /// <summary>
        /// hv_Rectangle2 holds row, column, phi, length1 and length2 in that order. The label is
        /// placed at the centre of the rectangle.
        /// </summary>
        public void Rectangle2template_D(HWindow hv_WindowHandle, HTuple hv_Rectangle2, HTuple hv_Select, HTuple hv_FontSize, HTuple hv_Message, ref HObject ho_Rectangle)
        {
            HOperatorSet.GenRectangle2(out ho_Rectangle, hv_Rectangle2[0], hv_Rectangle2[1], hv_Rectangle2[2], hv_Rectangle2[3], hv_Rectangle2[4]);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
            HOperatorSet.SetFont(hv_WindowHandle, "-" + hv_FontSize + "-");
            // Adding an HTuple to a string concatenates them, so a message "Tool" with hv_Select 2
            // gives "Tool2".
            disp_message(hv_WindowHandle, hv_Message + hv_Select, "image", hv_Rectangle2[0], hv_Rectangle2[1], "green", "false");
        }

        /// <summary>
        /// Blocks until the user finishes drawing a rectangle in the window. The result becomes the
        /// returned region and is labelled at its upper-left corner in hv_Color.
        /// </summary>
        public void DrawRectangle1templateL(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Message, HTuple hv_Color, ref HObject ho_Rectangle)
        {
            HTuple hv_Row1, hv_Column1, hv_Row2, hv_Column2;
            // The colour is set before drawing, so the rubber-band rectangle is shown in it while
            // the user drags.
            HOperatorSet.SetColor(hv_WindowHandle, hv_Color);
            HOperatorSet.DrawRectangle1(hv_WindowHandle, out hv_Row1, out hv_Column1, out hv_Row2, out hv_Column2);
            HOperatorSet.GenRectangle1(out ho_Rectangle, hv_Row1, hv_Column1, hv_Row2, hv_Column2);
            disp_region(hv_WindowHandle, ho_Rectangle, hv_Color);
            disp_message(hv_WindowHandle, hv_Message, "image", hv_Row1, hv_Column1, hv_Color, "false");
        }

        /// <summary>
        /// Blocks for an interactive oriented rectangle and always outlines the result in green.
        /// </summary>
        void draw_rectangle2_region(HWindow hv_WindowHandle, ref HObject ho_Rectangle)
        {
            HTuple hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2;
            HOperatorSet.DrawRectangle2(hv_WindowHandle, out hv_Row, out hv_Column, out hv_Phi, out hv_Length1, out hv_Length2);
            HOperatorSet.GenRectangle2(out ho_Rectangle, hv_Row, hv_Column, hv_Phi, hv_Length1, hv_Length2);
            disp_region(hv_WindowHandle, ho_Rectangle, "green");
        }

        public void DrawRectangle2area(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Message, ref HObject ho_Rectangle)
        {
            // The prompt is written before the blocking draw, so the user can see it while
            // drawing.
            disp_message(hv_WindowHandle, hv_Message, "window", 40, 32, "green", "false");
            draw_rectangle2_region(hv_WindowHandle, ref ho_Rectangle);
        }

        public void DrawRectang2e1templateMod(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Message1, HTuple hv_Message2, ref HObject ho_Rectangle)
        {
            // The two messages are joined with a space: "Draw" and "template" give "Draw
            // template".
            disp_message(hv_WindowHandle, hv_Message1 + " " + hv_Message2, "window", 40, 32, "green", "false");
            draw_rectangle2_region(hv_WindowHandle, ref ho_Rectangle);
        }

        public void ReduceDomainAreaCenter2(HObject ho_Image, HWindow hv_WindowHandle, HObject ho_Region, ref HObject ho_ImageReduced)
        {
            // The reduced image keeps the original coordinates, and DispImage sets the part to the
            // full image size, so only the pixels inside the region appear, at their original
            // places.
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            DispImage(hv_WindowHandle, ho_ImageReduced);
        }

        public void ThresholdRegion(HObject ho_ImageReduced, ref HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray)
        {
            // Only pixels inside the image domain whose grey value g satisfies MinGray <= g <=
            // MaxGray are selected.
            HOperatorSet.Threshold(ho_ImageReduced, out ho_Region, hv_MinGray, hv_MaxGray);
        }

        /// <summary>
        /// Runs a pipeline on the pixels inside ho_Region. It thresholds them, splits the result
        /// into blobs, keeps the blobs whose area lies in [MinArea, MaxArea], merges them into one
        /// region and draws it in red. For example, blobs of 30, 400 and 5000 pixels with limits
        /// 100 to 1000 leave only the 400-pixel blob.
        /// </summary>
        public void Grayscale_Binarization(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_Region, HTuple hv_MinGray, HTuple hv_MaxGray, HTuple hv_MinArea, HTuple hv_MaxArea, ref HObject ho_SelectedRegions)
        {
            HObject ho_ImageReduced, ho_Threshold, ho_Connected, ho_Selected;
            HOperatorSet.ReduceDomain(ho_Image, ho_Region, out ho_ImageReduced);
            HOperatorSet.Threshold(ho_ImageReduced, out ho_Threshold, hv_MinGray, hv_MaxGray);
            // Threshold returns a single region, so it has to be split into components for the
            // area filter to judge each blob on its own.
            HOperatorSet.Connection(ho_Threshold, out ho_Connected);
            HOperatorSet.SelectShape(ho_Connected, out ho_Selected, "area", "and", hv_MinArea, hv_MaxArea);
            // The kept blobs are merged into one region for the caller. If no blob passes the
            // filter, the result is an empty region.
            HOperatorSet.Union1(ho_Selected, out ho_SelectedRegions);
            disp_region(hv_WindowHandle, ho_SelectedRegions, "red");
        }

        // The user paints with the left button and erases with the right button; the stroke ends when
        // the button is released.
        public void Region_Erase_Add(HObject ho_Image, HWindow hv_WindowHandle, HObject ho_Region, HTuple hv_Mode, HTuple hv_Brush_Size, bool Fill_Margin_Mode, ref HObject ho_RegionOut)
        {
            // hv_Button starts at 0 so the first loop runs. That loop waits for a press, and the
            // second one paints while the button is held.
            HTuple hv_Row, hv_Column, hv_Button = 0;
            // ho_Edited starts as the input region and is replaced by a new region object at every
            // brush step.
            HObject ho_Brush, ho_Edited = ho_Region;
            // When Fill_Margin_Mode is true, the region is shown filled; when it is false, only
            // its outline is shown.
            HOperatorSet.SetDraw(hv_WindowHandle, Fill_Margin_Mode ? "fill" : "margin");
            disp_message(hv_WindowHandle, hv_Mode, "window", 12, 32, "red", "true");
            // Polls the mouse every 5 ms until any button is pressed, which blocks the calling
            // thread.
            while ((int)hv_Button == 0)
            {
                HOperatorSet.GetMposition(hv_WindowHandle, out hv_Row, out hv_Column, out hv_Button);
                System.Threading.Thread.Sleep(5);
            }
            while ((int)hv_Button != 0)
            {
                HOperatorSet.GetMposition(hv_WindowHandle, out hv_Row, out hv_Column, out hv_Button);
                // Leaving before a brush is created means the position where the button is
                // released adds nothing.
                if ((int)hv_Button == 0)
                    break;
                // The brush is a circle of radius hv_Brush_Size pixels, centred on the cursor.
                HOperatorSet.GenCircle(out ho_Brush, hv_Row, hv_Column, hv_Brush_Size);
                // Button code 1 (left) adds to the region. Any other pressed button, the right one
                // included, subtracts from it.
                if ((int)hv_Button == 1)
                    HOperatorSet.Union2(ho_Edited, ho_Brush, out ho_Edited);
                else
                    HOperatorSet.Difference(ho_Edited, ho_Brush, out ho_Edited);
                // The image is redrawn before the region at each step so that erased parts
                // disappear from the screen and do not stay as old outlines.
                HOperatorSet.DispObj(ho_Image, hv_WindowHandle);
                HOperatorSet.DispObj(ho_Edited, hv_WindowHandle);
                System.Threading.Thread.Sleep(5);
            }
            // The result is set only after release, so one call handles exactly one stroke.
            ho_RegionOut = ho_Edited;
        }

        /// <summary>
        /// Moves ho_Region from the reference pose to the found pose. The reference pose is the
        /// centroid of ho_RefRegion at angle 0, and the found pose is hv_Row, hv_Column, hv_Angle
        /// in radians. For example, a reference centroid at (100, 200) and a found position at
        /// (110, 190) with angle 0 shifts the region 10 rows down and 10 columns left.
        /// </summary>
        public void AffineTransFormation(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_RefRegion, HObject ho_Region, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, ref HObject ho_RegionAffineTrans)
        {
            HTuple hv_Area, hv_RefRow, hv_RefColumn, hv_HomMat2D;
            // Only the centroid is used; the area is ignored.
            HOperatorSet.AreaCenter(ho_RefRegion, out hv_Area, out hv_RefRow, out hv_RefColumn);
            HOperatorSet.VectorAngleToRigid(hv_RefRow, hv_RefColumn, 0, hv_Row, hv_Column, hv_Angle, out hv_HomMat2D);
            HOperatorSet.AffineTransRegion(ho_Region, out ho_RegionAffineTrans, hv_HomMat2D, "nearest_neighbor");
        }

        // Moves the image so that the found part lies at its reference pose.
        public void AffineTransFormation_Image(HWindow hv_WindowHandle, HObject ho_Image, HObject ho_RefRegion, HObject ho_Image2, HTuple hv_Row, HTuple hv_Column, HTuple hv_Angle, ref HObject ho_ImageAffineTrans)
        {
            HTuple hv_Area, hv_RefRow, hv_RefColumn, hv_HomMat2D;
            HOperatorSet.AreaCenter(ho_RefRegion, out hv_Area, out hv_RefRow, out hv_RefColumn);
            // Runs in the opposite direction to AffineTransFormation, from the found pose to the
            // reference pose. A found position at (110, 190) with a reference at (100, 200)
            // therefore shifts the image 10 rows up and 10 columns right.
            HOperatorSet.VectorAngleToRigid(hv_Row, hv_Column, hv_Angle, hv_RefRow, hv_RefColumn, 0, out hv_HomMat2D);
            // The transform is applied to ho_Image2, not ho_Image. "false" keeps the output the
            // same size as the input.
            HOperatorSet.AffineTransImage(ho_Image2, out ho_ImageAffineTrans, hv_HomMat2D, "constant", "false");
        }

        public void Image_Preprocessing_scale_Image(HWindow hv_WindowHandle, HObject ho_Image, HTuple hv_Mult, HTuple hv_Add, ref HObject ho_ImageScaled)
        {
            // Maps each grey value g to g * Mult + Add. To stretch 50..150 to 0..255, use Mult
            // 2.55 and Add -127.5: 50 maps to 0 and 150 to 255. For byte images, results outside
            // 0..255 are clipped.
            HOperatorSet.ScaleImage(ho_Image, out ho_ImageScaled, hv_Mult, hv_Add);
            DispImage(hv_WindowHandle, ho_ImageScaled);
        }
    }
}
